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
        public static string Launch(bool keepPlayerPrefs = false)
        {
            if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
            Random.InitState(1);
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

        public static string Screen => Commands.Show();

        public static string[] ActiveRoots => Screen.Split('\n')[0].Substring("active: ".Length).Split(", ");

        public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

        public static int Count(string name) => Engine.ActiveObjects().Count(go => go.name == name);
    }
}
