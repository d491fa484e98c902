/*
 * Plays the tutorial from a new profile by giving, at each TutorialData step, the input that step
 * waits for and then running the player loop until the step moves on. PlayTo drives that loop,
 * Until bounds each wait, and ToBattle and CloseDialogue are the inputs shared by several steps.
 * The tests check the end state with the hints on, and which step a restart resumes from.
 */
using System;
using System.Linq;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.SceneFixture;

namespace Tests
{
    [Collection("Scene")]
    public class TutorialTests
    {
        public TutorialTests()
        {
            SceneFixture.Start();
        }

        private static int Step => TutorialData.Data.Step;

        private static void Until(Func<bool> condition, float seconds = 1500f)
        {
            // The limit is seconds * 20 frames at a 0.05 time step: the default 1500 gives 30000
            // frames, and the failure message names the step that never advanced.
            Assert.True(PlayerLoop.RunUntil(condition, (int)(seconds * 20f), 0.05f), "stuck at step " + Step);
        }

        private static void ToBattle(Func<GalaxyMerge.Behaviours.AircraftBehaviour, bool> which)
        {
            // Single demands exactly one matching aircraft and throws on none or several.
            Drag(AircraftController.Instance.Aircrafts.Single(which).transform.position, AboveTheBoard);
        }

        private static void CloseDialogue()
        {
            Until(() => Window.Get<DialogueWindow>().IsShown);
            Window.Get<DialogueWindow>().Hide();
        }

        /// <summary>
        /// Gives the player's inputs of each step until TutorialData.Step reaches step.
        /// </summary>
        private static void PlayTo(int step)
        {
            // Step is read again after each pass, so steps with no case (1, 2, 4, 5) only run the
            // loop until the game moves them on.
            for (var current = Step; current < step; current = Step)
            {
                switch (current)
                {
                    case 0:
                        // At step 0 the tutorial finger points at the buy button.
                        Assert.Equal(MergeController.Instance.BuyButton.transform.position, Finger.position);
                        MergeController.Instance.BuyButton.onClick.Invoke();
                        break;
                    case 3:
                        // The predicate matches every aircraft, so Single also asserts that only
                        // one is on the board.
                        ToBattle(aircraft => true);
                        break;
                    case 6:
                        // The free drop is a level-2 aircraft in a box.
                        Window.Get<AircraftUnlockWindow>().Hide();
                        CloseDialogue();
                        break;
                    case 7:
                        var boxed = AircraftController.Instance.Aircrafts.Single(aircraft => aircraft.BoxIsActive());
                        // A drag that starts and ends on the boxed aircraft is a tap, the same as
                        // SceneFixture.Tap.
                        Drag(boxed.transform.position, boxed.transform.position);
                        break;
                    case 8:
                        // The aircraft not yet in the fight, as the first one joined at step 3.
                        ToBattle(aircraft => !aircraft.IsActivated);
                        CloseDialogue();
                        break;
                    case 9:
                        var shop = Window.Get<UpgradesWindow>();
                        Window.Get<GamePlayWindow>().ShopButton.onClick.Invoke();
                        shop.UpgradesButton.onClick.Invoke();
                        shop.UpgradeShopWindowPanel.Items[0].UpgradeButton.onClick.Invoke();
                        shop.Hide();
                        Assert.Equal(0, UpgradeData.GetUpgradeData(UpgradeConfigManager.Instance.GetByType(UpgradeType.Damage)).Level);
                        break;
                    case 10:
                        // The boss comes after wave 8; the step ends with its outcome.
                        CloseDialogue();
                        Until(() => Step > current);
                        CloseDialogue();
                        break;
                    case 11:
                        CloseDialogue();
                        Window.Get<GamePlayWindow>().DamageBoosterButton.onClick.Invoke();
                        Window.Get<DamageBoosterWindow>().OnBuyForGemsClick();
                        // The step goes on only after the booster window has closed.
                        Until(() => !Window.Get<DamageBoosterWindow>().IsShown);
                        break;
                    case 12:
                        // The booster drop comes a minute (of the clock) after the last one.
                        BoosterData.Data.LastSpawnTime = DateTime.Now.AddMinutes(-1).ToString();
                        CloseDialogue();
                        BoosterController.Instance.Drop.GetComponent<Button>().onClick.Invoke();
                        Window.Get<BoosterWindow>().ActivationButton.onClick.Invoke();
                        break;
                }

                // Waits for every step, including those the case already pushed forward.
                Until(() => Step > current);
            }
        }

        [Fact]
        public void ANewProfilePlaysTheWholeTutorialAndEndsWithTheHintsOn()
        {
            // A new profile hides the shop button until the tutorial unlocks it.
            Assert.False(Window.Get<GamePlayWindow>().ShopButton.gameObject.activeSelf);
            // 13 is one past the last handled step, 12, so the whole tutorial is played.
            PlayTo(13);
            Assert.True(TutorialData.Data.Completed);
            Assert.True(Window.Get<GamePlayWindow>().DailyLoginButton.gameObject.activeSelf);

            // Idle for 6 seconds, the hint points at the buy button.
            Assert.False(Finger.gameObject.activeSelf);
            // Half a second past the six-second idle time, so the hint has had time to show.
            PlayerLoop.RunFor(6.5f);
            Assert.True(Finger.gameObject.activeSelf);
            Assert.Equal(MergeController.Instance.BuyButton.transform.position, Finger.position);
            Assert.Empty(PlayerLoop.Exceptions);
        }

        [Theory]
        [InlineData(7, 0)]
        [InlineData(8, 8)]
        public void ARestartResumesAtTheSavedStepOnlyAfterStep8(int played, int resumed)
        {
            PlayTo(played);
            // Pausing the app reports the step at which the player left.
            var log = SceneFixture.Log(() => Application.Pause(true));
            Assert.Contains("SendEventTutorialStepLeftGame " + played, log);

            SceneFixture.Restart();
            Assert.Equal(resumed, Step);
            // Resuming at 0 leaves the board empty; resuming at 8 brings back the two aircraft
            // saved with that step.
            Assert.Equal(resumed == 0 ? 0 : 2, AircraftController.Instance.Aircrafts.Count);
            // The resumed step must still be playable through to the next one.
            PlayTo(resumed + 1);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
