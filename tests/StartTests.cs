/*
 * Each test starts from an empty data folder and a scene freshly built and run to the game screen,
 * then checks one start-up or settings feature through the game's own windows and managers.
 * Restart is the tool for what must survive a quit: it destroys the scene, saves the profile and
 * builds it again on the same folder. Console output is caught with SceneFixture.Log where the
 * game reports a call only by writing it out. Every test ends by asserting that the player loop
 * caught no exception.
 */
using System.Linq;
using System.Numerics;
using Example;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("Scene")]
    public class StartTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this constructor gives each test its own
        /// clean start.
        /// </summary>
        public StartTests()
        {
            SceneFixture.Start();
        }

        [Fact]
        public void StartLoadsTheConfigsAndShowsTheGameScreen()
        {
            Assert.Equal(1f, Scene.Find<ProgressBar>().Progress);
            Assert.False(Window.Get<LoadingWindow>().IsShown);
            Assert.True(Window.Get<GamePlayWindow>().IsShown);
            Assert.NotEmpty(AircraftConfigManager.Instance.Items);
            // Every in-app purchase config must have its product filled in by the end of loading.
            Assert.All(InappConfigManager.Instance.Items, config => Assert.NotNull(config.Product));
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void NextStartLoadsTheSavedProfileAndTheWipeFlagWipesIt()
        {
            // Past the tutorial, as ProfileNode.Save keeps changes in memory before step 8.
            SceneFixture.CompleteTutorial();
            // Beyond any machine number: the saved digits must come back whole.
            var gold = BigInteger.Parse("123456789012345678901234567890");
            ShopManager.Instance.Gold = gold;

            // The scene is rebuilt on the same data folder, so the step and the gold can only come
            // back from the saved profile.
            SceneFixture.Restart();
            Assert.Equal(100, TutorialData.Data.Step);
            Assert.Equal(gold, ShopManager.Instance.Gold);

            // The flag is read on the next start, which resets the gold to the config's start
            // value and sets the flag back to 0.
            PlayerPrefs.SetInt("wipe", 1);
            SceneFixture.Restart();
            Assert.Equal(GlobalConfigManager.Main.StartGold.GetValue(), ShopManager.Instance.Gold);
            Assert.Equal(0, PlayerPrefs.GetInt("wipe"));
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void SettingsToggleSoundAndMusicAndTenRestartClicksSetTheWipe()
        {
            Window.Get<GamePlayWindow>().SettingsButton.onClick.Invoke();
            var settings = Window.Get<SettingsWindow>();
            var music = MusicManager.Instance.GetComponent<AudioSource>();
            Assert.True(settings.IsShown);
            Assert.True(music.isPlaying);

            settings.ToggleMusic();
            Assert.False(music.isPlaying);
            settings.ToggleMusic();
            Assert.True(music.isPlaying);
            settings.ToggleSound();
            Assert.False(SettingsData.Data.EnableSound);

            // Nine restart clicks leave the wipe flag at 0; the tenth sets it to 1 and requests a
            // quit.
            for (int i = 0; i < 9; i++)
            {
                settings.OnRestartClick();
            }

            Assert.Equal(0, PlayerPrefs.GetInt("wipe"));
            settings.OnRestartClick();
            Assert.Equal(1, PlayerPrefs.GetInt("wipe"));
            Assert.True(PlayerLoop.IsQuitRequested);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void CheatSumOf259TurnsDeveloperModeOnAndAnOvershootDoesNot()
        {
            var settings = Window.Get<SettingsWindow>();
            settings.Show();
            // 256 + 4 = 260 overshoots 259, so developer mode stays off.
            settings.AddCheatNum(256);
            settings.AddCheatNum(4);
            Assert.False(GlobalController.Instance.UseDev);

            // The window is hidden and shown again before the second try, and the test relies on
            // that to start from an empty sum: 256 + 3 = 259 turns developer mode on.
            settings.Hide();
            settings.Show();
            settings.AddCheatNum(256);
            settings.AddCheatNum(3);
            Assert.True(GlobalController.Instance.UseDev);

            // The debug damage panel is active after a restart, so developer mode outlives the
            // scene.
            SceneFixture.Restart();
            Assert.True(DebugDamageInfo.Instance.gameObject.activeSelf);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void RateUsFillsTheStarsAndAHighVoteRatesAndOpensTheStore()
        {
            SceneFixture.Press(KeyCode.R);
            var rateUs = Window.Get<RateUsWindow>();
            var stars = rateUs.GetComponentsInChildren<Star>();
            Assert.True(rateUs.IsShown);
            Assert.Equal(5, stars.Length);

            // stars[2] is the third star; tapping it fills the first three and leaves the last two
            // empty.
            stars[2].GetComponentInParent<Button>().onClick.Invoke();
            Assert.Equal(new[] { true, true, true, false, false }, stars.Select(star => star.StarImage.sprite == star.FullStar));
            // A three-star vote closes the window without marking the app as rated.
            rateUs.OnVoteButton();
            Assert.False(rateUs.IsShown);
            Assert.False(GlobalData.Data.RatedApp);

            var log = SceneFixture.Log(() =>
            {
                rateUs.Show();
                // A four-star vote marks the app rated and opens the store page, whose address the
                // test reads from the console log.
                stars[3].GetComponentInParent<Button>().onClick.Invoke();
                rateUs.OnVoteButton();
            });
            Assert.False(rateUs.IsShown);
            Assert.True(GlobalData.Data.RatedApp);
            Assert.Contains("Application.OpenURL: market://details?id=" + Application.identifier, log);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Theory]
        [InlineData(9, true)]
        [InlineData(10, false)]
        public void ClosingTheUnlockWindowOfLevelTenAsksForARating(int merged, bool asked)
        {
            SceneFixture.StartPastTutorial();
            PlayerLoop.RunFor(3f);
            // Place counts the level as reached, so only the aircraft made by the merge can open
            // an unlock window.
            SceneFixture.Place(merged, 2);
            var slots = AircraftController.Instance.Aircrafts.Select(aircraft => aircraft.transform.position).ToArray();
            // Dragging the first slot's aircraft onto the second merges the pair, giving level 10
            // from two level-9 aircraft and level 11 from two level-10 ones.
            SceneFixture.Drag(slots[0], slots[1]);

            Window.Get<AircraftUnlockWindow>().Hide();
            Assert.Equal(asked, Window.Get<RateUsWindow>().IsShown);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void AQueuedPopUpShowsAtOnceOrAfterTheOneOnScreen()
        {
            // false leaves the day's special offer on screen, so another pop-up has to queue
            // behind it.
            SceneFixture.StartPastTutorial(false);
            var offer = Window.Get<SpecialOfferWindow>();
            Assert.True(offer.IsShown);
            Assert.Equal(typeof(SpecialOfferWindow), Window.GetWindowToShow());

            var reward = Window.Get<DailyRewardWindow>();
            // With the offer shown, the reward window is queued instead of shown.
            reward.ShowRewardQueue("title", "gems", null);
            Assert.False(reward.IsShown);
            offer.Hide();
            Assert.True(reward.IsShown);
            reward.Hide();
            Assert.Null(Window.GetWindowToShow());
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void AnalyticsReachAllFourProviders()
        {
            var log = SceneFixture.Log(() =>
            {
                // The restart runs inside Log so that each provider's init line is caught.
                SceneFixture.Restart();
                AnalyticsManager.Instance.SendEventBooster("Discount");
            });
            foreach (var provider in new[] { "Fabric", "Facebook", "AppsFlyer", "Firebase" })
            {
                Assert.Contains(provider + "Analytics Init", log);
            }

            // Facebook is checked only for its init line; the booster event is checked with the
            // other three.
            foreach (var provider in new[] { "Fabric", "AppsFlyer", "Firebase" })
            {
                Assert.Contains(provider + " SendEventBooster Discount", log);
            }

            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Fact]
        public void SoundPlaysOnlyWhileSoundIsOn()
        {
            var clip = new AudioClip();
            var loop = SoundManager.Instance.PlayLoopSound(clip);
            Assert.True(loop.isPlaying);

            Window.Get<SettingsWindow>().ToggleSound();
            Assert.False(loop.isPlaying);
            // With sound off, PlayLoopSound returns null instead of a playing source.
            Assert.Null(SoundManager.Instance.PlayLoopSound(clip));
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
