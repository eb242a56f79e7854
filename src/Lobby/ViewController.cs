/*
 * Scene singleton that keeps one UIView visible at a time. Start hides the three main views, then
 * opens debugView if one is assigned and the welcome view otherwise. ChangeView hides the current
 * view before showing the target.
 */
using Games.Lobby;
using UnityEngine;

namespace Games.Lobby
{
    public class ViewController : MonoBehaviour
    {
        public static ViewController instance;

        public UIView viewServiceLoader;
        public UIView viewWelcome;
        public UIView viewGameLoader;
        public UIView debugView;

        private UIView currentView;

        private void Awake()
        {
            instance = this;
        }

        void Start()
        {
            viewWelcome.Hide();
            viewServiceLoader.Hide();
            viewGameLoader.Hide();
            if (debugView != null)
            {
                ChangeView(debugView);
            }
            else
            {
                ChangeView(viewWelcome);
            }
        }

        public void ChangeView(UIView targetView)
        {
            // Null only on the first change, so nothing is hidden then.
            if (currentView != null)
            {
                currentView.Hide();
            }
            currentView = targetView;
            currentView.Show();
        }
    }
}
