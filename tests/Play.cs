using System.IO;
using System.Linq;
using Player;
using UnityEngine;

namespace Tests
{
    /// <summary>Drives the game as the player does: launches it and runs its commands.</summary>
    internal static class Play
    {
        /// <summary>Launches the game, with no PlayerPrefs unless they are kept; returns what it logged.</summary>
        public static string Launch(bool keepPlayerPrefs = false, int seed = 1)
        {
            if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
            Random.InitState(seed);
            Games.BricksBreaker.GameManager.reloadGame = false;
            return Capture(() => Commands.Start(null));
        }

        /// <summary>Quits, as the player's quit does, and launches again with the PlayerPrefs kept.</summary>
        public static string Relaunch()
        {
            Capture(Commands.Quit);
            return Launch(keepPlayerPrefs: true);
        }

        /// <summary>Runs the commands and returns what they logged.</summary>
        public static string Do(params string[] commands) => Capture(() =>
        {
            foreach (string command in commands) Commands.Execute(command);
        });

        private static string Capture(System.Action action)
        {
            TextWriter console = System.Console.Out;
            var log = new StringWriter();
            System.Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return log.ToString();
        }

        public static Games.BricksBreaker.GameManager Game => Games.BricksBreaker.GameManager.instance;

        /// <summary>Launches and opens Bricks Breaker from the welcome view, on its main menu.</summary>
        public static void OpenGame(bool keepPlayerPrefs = false, int seed = 1)
        {
            Launch(keepPlayerPrefs, seed);
            Do("click ViewWelcome BricksBreaker", "wait 1.5");
        }

        /// <summary>Opens Bricks Breaker and starts a new game, its first row down.</summary>
        public static void NewGame(int seed = 1)
        {
            OpenGame(seed: seed);
            Do("click GameManager StartGamePlay", "wait 1");
        }

        /// <summary>Runs frames until every ball is back and aiming works, then until the rows have come down.</summary>
        public static void EndTurn()
        {
            for (int frame = 0; frame < 60 * 120 && !Game.canDragAndRelease; frame++) Engine.RunFrame();
            Engine.Run(1.5f);
        }

        public static GameObject[] Named(string name) => Engine.ActiveObjects().Where(go => go.name == name).ToArray();

        public static string Screen => Commands.Show();

        public static string[] ActiveRoots => Screen.Split('\n')[0].Substring("active: ".Length).Split(", ");

        public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

        public static int Count(string name) => Named(name).Length;
    }
}
