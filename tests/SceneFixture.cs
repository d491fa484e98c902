using System;
using System.IO;
using System.Linq;
using Adunion;
using Example;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using UnityEngine;
using UnityEngine.UI;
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
    /// Runs the example's scene up to the game screen and gives it the player's inputs.
    /// </summary>
    public static class SceneFixture
    {
        /// <summary>
        /// Above the merge board, where a dragged aircraft joins the fight.
        /// </summary>
        public static readonly Vector3 AboveTheBoard = new Vector3(0f, 4f, 0f);

        // The app's data folder for the whole run: emptied at each Reset, removed at the end.
        private static readonly string DataPath = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// The folder already exists from its creation above, so Reset can always delete it first.
        /// Deleting it again at process exit keeps the run from leaving files behind.
        /// </summary>
        static SceneFixture()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Directory.Delete(DataPath, true);
        }

        /// <summary>
        /// The tutorial's finger, which the hints move too.
        /// </summary>
        public static Transform Finger => TutorialController.Instance.GetComponentInChildren<SpriteRenderer>(true).transform;

        /// <summary>
        /// A clean state: no scene, the statics reset, no exceptions, an empty data folder.
        /// </summary>
        public static void Reset()
        {
            // This goes first so the scene is torn down before the folder is wiped. Anything saved
            // while it quits is then removed with the rest.
            PlayerLoop.Reset();
            // Directory.Delete throws on a missing folder; this works only because the folder is
            // recreated on the next line every time.
            Directory.Delete(DataPath, true);
            Directory.CreateDirectory(DataPath);
            Application.persistentDataPath = DataPath;
            // Each test ends with Assert.Empty(PlayerLoop.Exceptions), so exceptions from an
            // earlier test must not carry over.
            PlayerLoop.Exceptions.Clear();
            // A static flag that a test may set; cleared so the next test starts with it off.
            Adunion4Unity.NextVideoSkipped = false;
        }

        /// <summary>
        /// A first start of the app on an empty data folder.
        /// </summary>
        public static void Start()
        {
            Reset();
            Scene.Build();
            RunToGame();
        }

        /// <summary>
        /// A start on a profile past the tutorial, so that it locks nothing and the profile nodes are
        /// saved; the special offer that pops up at the first start of the day is closed unless
        /// closeOffer is false.
        /// </summary>
        public static void StartPastTutorial(bool closeOffer = true)
        {
            Start();
            CompleteTutorial();
            // The tutorial is completed in memory; the restart loads the profile as past it, which
            // is also when the offer pops up.
            Restart();
            if (closeOffer)
            {
                Window.Get<SpecialOfferWindow>().Hide();
            }
        }

        /// <summary>
        /// Marks the tutorial completed in the profile.
        /// </summary>
        public static void CompleteTutorial()
        {
            // Any step past the tutorial's last one (PlayTo goes to 13); the start tests check
            // that 100 comes back after a restart.
            TutorialData.Data.Step = 100;
            TutorialData.Data.Completed = true;
            TutorialData.Save();
        }

        /// <summary>
        /// The app quits (the scene is destroyed, the profile saved) and starts again on the same
        /// data; whileClosed changes the saved profile in between.
        /// </summary>
        public static void Restart(Action whileClosed = null)
        {
            // Quitting saves the profile first, so whileClosed changes the saved data, not a live
            // scene.
            PlayerLoop.Reset();
            if (whileClosed != null)
            {
                whileClosed();
                // The next build loads from disk, so whileClosed's changes must be written here.
                ProfileManager.Save();
            }

            // No Reset here: the data folder and the profile stay as the last run left them.
            Scene.Build();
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
                // This is restored in finally, so a failing action never leaves the console
                // captured for later tests.
                Console.SetOut(console);
            }

            return log.ToString();
        }

        public static AircraftConfig Level(int level)
        {
            return AircraftConfigManager.Instance.GetByLevel(level);
        }

        /// <summary>
        /// Puts amount aircraft of the level (in a box of that id) on free slots; the level counts as
        /// reached, so that no unlock window opens.
        /// </summary>
        public static void Place(int level, int amount = 1, string box = null)
        {
            // Math.Max keeps placing a low level from lowering the level already reached.
            ShopData.Data.HighestAircraftLevel = Math.Max(ShopData.Data.HighestAircraftLevel, level);
            AircraftController.Instance.AddAircraftToEmptySlot(Level(level), false, box == null ? null : BoxConfigManager.Instance.GetById(box), amount);
        }

        /// <summary>
        /// Places an aircraft of the level and drags it above the board into the fight.
        /// </summary>
        public static AircraftBehaviour Fight(int level)
        {
            Place(level);
            // This takes the last of Aircrafts as the one just placed.
            var aircraft = AircraftController.Instance.Aircrafts.Last();
            Drag(aircraft.transform.position, AboveTheBoard);
            // If the drag did not activate it, the failure shows at the caller, not in a later
            // step.
            Assert.Contains(aircraft, AircraftController.Instance.ActiveAircrafts);
            return aircraft;
        }

        /// <summary>
        /// The stand-in mouse presses at from, moves to to and lets go there (world positions), a
        /// frame each.
        /// </summary>
        public static void Drag(Vector3 from, Vector3 to)
        {
            // Three frames: press at from, still pressed at to so the move registers as a drag,
            // then release at to.
            foreach (var (position, pressed) in new[] { (from, true), (to, true), (to, false) })
            {
                Input.SetMouse(Camera.main.WorldToScreenPoint(position), pressed);
                PlayerLoop.Frame();
            }
        }

        public static void Tap(Vector3 at)
        {
            // Press, hold and release at one point is read as a tap.
            Drag(at, at);
        }

        /// <summary>
        /// The player taps the buy button of the shop item's first shown purchase method.
        /// </summary>
        public static void TapBuy(Component item)
        {
            // The first Button in child order is the first shown purchase method.
            item.GetComponentsInChildren<Button>().First().onClick.Invoke();
        }

        /// <summary>
        /// The key goes down for a frame.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            PlayerLoop.Frame();
            // Without the release, the key would stay down in the frames that follow.
            Input.SetKey(key, false);
        }

        private static void RunToGame()
        {
            // The run fails if Initialized is not true within the limit of 600 given to RunUntil.
            Assert.True(PlayerLoop.RunUntil(() => GlobalController.Instance.Initialized, 600));
        }
    }
}
