using System;
using System.IO;
using Example;
using GalaxyMerge.Controllers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tests that build the scene share the engine's and the game's statics: they run one at a
    /// time, apart from the other tests.
    /// </summary>
    [CollectionDefinition("Scene", DisableParallelization = true)]
    public class SceneCollection
    {
    }

    /// <summary>
    /// Runs the example's scene up to the game screen.
    /// </summary>
    public static class SceneFixture
    {
        /// <summary>
        /// A first start of the app on an empty data folder.
        /// </summary>
        public static void Start()
        {
            Scene.Start(Directory.CreateTempSubdirectory().FullName);
            RunToGame();
        }

        /// <summary>
        /// The app quits and starts again on the same data.
        /// </summary>
        public static void Restart()
        {
            Scene.Restart();
            RunToGame();
        }

        /// <summary>
        /// What the game writes to the console while action runs.
        /// </summary>
        public static string Log(Action action)
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }

            return log.ToString();
        }

        private static void RunToGame()
        {
            Assert.True(PlayerLoop.RunUntil(() => GlobalController.Instance.Initialized, 600));
        }
    }
}
