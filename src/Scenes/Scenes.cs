using Games.BricksBreaker;
using Games.Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Games
{
    /// <summary>
    /// The game's scenes as code, put into the build under the names the code loads them by. A
    /// scene only creates objects and sets the fields its scripts read.
    /// </summary>
    public static class Scenes
    {
        public static void AddToBuild()
        {
            SceneManager.AddToBuild("Lobby", LobbyScene.Build);
            SceneManager.AddToBuild(SceneName.PlayBricksBreaker.ToString(), PlayBricksBreakerScene.Build);
        }

        /// <summary>A blank object of that name, under the parent if one is given.</summary>
        internal static GameObject Blank(string name, Component parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            return go;
        }

        /// <summary>A new object of that name holding the component.</summary>
        internal static T Add<T>(string name, Component parent = null) where T : Component
        {
            return Blank(name, parent).AddComponent<T>();
        }

        internal static T Prefab<T>(string name) where T : Component
        {
            return Engine.NewPrefab(name).AddComponent<T>();
        }
    }
}
