/*
 * Shows and hides lobby views by setting their object active. Subclasses override these virtual
 * methods.
 */
using UnityEngine;

namespace Games.Lobby
{
    public enum AnimationDirection
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// A full-screen view of the lobby. Shown means active.
    /// </summary>
    public class UIView : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The direction is ignored here, so an override of Show also changes this path.
        /// </summary>
        public virtual void ShowAnimated(AnimationDirection sourceDirection)
        {
            Show();
        }

        public virtual void HideAnimated(AnimationDirection getAwayDirection)
        {
            Hide();
        }
    }
}
