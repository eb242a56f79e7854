/*
 * Gameplay view whose show and hide overrides all just call UIView. Start publishes this object as
 * instance, which stays null until that Start runs.
 */
using Games.Lobby;
using UnityEngine;
using DG.Tweening;

namespace Games.Lobby
{
    public class ViewGamePlay : UIView
    {
        public static ViewGamePlay instance;
        void Start()
        {
            instance = this;
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void ShowAnimated(AnimationDirection sourceDirection)
        {
            base.ShowAnimated(sourceDirection);
        }

        public override void HideAnimated(AnimationDirection getAwayDirection)
        {
            base.HideAnimated(getAwayDirection);
        }
    }
}
