/*
 * Service loading view that adds no behaviour of its own: each override calls the UIView base.
 * Start stores this object in instance, so it is null before then.
 */
using Games.Lobby;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace Games.Lobby
{
    public class ViewServiceLoader : UIView
    {
        public static ViewServiceLoader instance;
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
