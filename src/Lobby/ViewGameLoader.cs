/*
 * Loading screen view with a fill bar and a text readout. SetProgress takes a percentage,
 * OnSceneLoaded waits one second and then hides the view, and Hide empties the bar so the next
 * load starts at zero. LobbyButton returns to the Lobby scene and unloads the named game scene.
 */
using Games.Lobby;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

namespace Games.Lobby
{
    public class ViewGameLoader : UIView
    {
        /// <summary>
        /// Assigned in Start, so it stays null until this view's first Start has run.
        /// </summary>
        public static ViewGameLoader instance = null;
        public Image progress;
        public Text loadingText;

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
            progress.fillAmount = 0;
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


        public void LobbyButton(string sceneName)
        {
            GameManager.instance.currentGame = GameMode.None;
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Lobby"));
            ViewWelcome.instance.Show();
            SceneManager.UnloadSceneAsync(sceneName);
        }

        IEnumerator ReloadScene(string sceneName)
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
            // The additive load keeps other open scenes. The loop waits for isDone because only a
            // loaded scene can be made active.
            AsyncOperation AO = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            while (AO.isDone == false)
            {
                yield return null;
            }

            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        }

        public void SetProgress(float progress)
        {
            loadingText.text = progress.ToString();
            // Example: a value of 45 shows the text 45 and fills the bar to 0.45.
            this.progress.fillAmount = progress / 100;
        }

        public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            StartCoroutine(HideLoadingPage());
        }

        IEnumerator HideLoadingPage()
        {
            yield return new WaitForSeconds(1);
            Hide();
        }
    }
}
