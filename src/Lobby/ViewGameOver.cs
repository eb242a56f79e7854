/*
 * Game-over view that passes every show and hide call unchanged to UIView. Its instance is set in
 * Start, so it stays null until then, and canGameLoad starts true.
 */
using Games.Lobby;
using UnityEngine;
using DG.Tweening;

namespace Games.Lobby
{
    public class ViewGameOver : UIView
    {
        public static ViewGameOver instance;
        public bool canGameLoad = true;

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
