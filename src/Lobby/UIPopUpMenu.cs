using UnityEngine;

namespace Games.Lobby
{
    /// <summary>
    /// A popup over the lobby. It starts hidden; shown means active.
    /// </summary>
    public class UIPopUpMenu : MonoBehaviour
    {
        public virtual void Awake()
        {
            gameObject.SetActive(false);
        }

        public virtual void Show(bool animated)
        {
            gameObject.SetActive(true);
            PopUpAppeared();
        }

        public virtual void Hide(bool animated)
        {
            gameObject.SetActive(false);
            PopUpDisappeared();
        }

        public virtual void PopUpAppeared()
        {
        }

        public virtual void PopUpDisappeared()
        {
        }
    }
}
