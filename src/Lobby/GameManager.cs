using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Games.Lobby
{
    /// <summary>
    /// Starts the games from the lobby: a game's scene is loaded on top of the lobby behind the game
    /// loader view, and made the active scene.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public GameMode currentGame;
        public PrivacyPolicyUI privacyPolicyUI;

        private string currentSceneName;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            // The popup hides its panel itself once the policy has been accepted.
            privacyPolicyUI.Show(false);
        }

        public void StartGame(GameMode mode, string sceneName)
        {
            currentSceneName = sceneName;
            ViewWelcome.instance.Hide();
            ViewGameLoader.instance.Show();
            StartCoroutine(LoadGame(sceneName));
        }

        IEnumerator LoadGame(string sceneName)
        {
            AsyncOperation AO = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            if (AO == null)
            {
                // The scene is not in this build, and Unity has logged so: back to the welcome view
                // once the click has been counted.
                yield return null;
                ViewGameLoader.instance.Hide();
                ViewWelcome.instance.Show();
                yield break;
            }
            while (AO.isDone == false)
            {
                ViewGameLoader.instance.SetProgress(AO.progress * 100);
                yield return null;
            }
            ViewGameLoader.instance.SetProgress(100);
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        }

        /// <summary>
        /// Back to the lobby from the game started last.
        /// </summary>
        public void Lobby()
        {
            ViewGameLoader.instance.LobbyButton(currentSceneName);
        }

        /// <summary>
        /// Loads the game's scene again behind the game loader view.
        /// </summary>
        public void Reload(string sceneName)
        {
            ViewGameLoader.instance.Show();
            ViewGameLoader.instance.StartCoroutine("ReloadScene", sceneName);
        }
    }
}
