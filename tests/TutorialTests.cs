using System;
using System.Linq;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using SwiftMerger;
using UnityEngine;
using Xunit;
using Vector3 = UnityEngine.Vector3;

namespace Tests
{
    [Collection("Scene")]
    public class TutorialTests
    {
        public TutorialTests()
        {
            SceneFixture.Start();
        }

        private static GameObject Finger => TutorialController.Instance.GetComponentInChildren<SpriteRenderer>(true).gameObject;

        private static int Step => TutorialData.Data.Step;

        private static void Until(Func<bool> condition, float seconds = 60f)
        {
            Assert.True(PlayerLoop.RunUntil(condition, (int)(seconds * 20f), 0.05f), "stuck at step " + Step);
        }

        private static void Drag(Vector3 from, Vector3 to)
        {
            foreach (var (position, pressed) in new[] { (from, true), (to, true), (to, false) })
            {
                Input.SetMouse(Camera.main.WorldToScreenPoint(position), pressed);
                PlayerLoop.Frame();
            }
        }

        private static void CloseDialogue()
        {
            Until(() => Window.Get<DialogueWindow>().IsShown, 900f);
            Window.Get<DialogueWindow>().Hide();
        }

        /// <summary>
        /// The player's inputs of the tutorial's steps, up to the step given.
        /// </summary>
        private static void PlayTo(int step)
        {
            while (Step < step)
            {
                var current = Step;
                Console.WriteLine("step " + current);
                switch (current)
                {
                    case 0:
                        Assert.True(Finger.activeSelf);
                        MergeController.Instance.BuyButton.onClick.Invoke();
                        break;
                    case 3:
                        var aircraft = AircraftController.Instance.Aircrafts[0];
                        Drag(aircraft.transform.position, new Vector3(0f, 4f, 0f));
                        break;
                    case 6:
                        Window.Get<AircraftUnlockWindow>().Hide();
                        CloseDialogue();
                        break;
                    case 7:
                        var boxed = AircraftController.Instance.Aircrafts.Single(a => a.BoxIsActive());
                        Drag(boxed.transform.position, boxed.transform.position);
                        break;
                    case 8:
                        var idle = AircraftController.Instance.Aircrafts.Single(a => !a.IsActivated);
                        Drag(idle.transform.position, new Vector3(0f, 4f, 0f));
                        CloseDialogue();
                        break;
                    case 9:
                        var shop = Window.Get<UpgradesWindow>();
                        Window.Get<GamePlayWindow>().ShopButton.onClick.Invoke();
                        shop.UpgradesButton.onClick.Invoke();
                        shop.UpgradeShopWindowPanel.Items[0].OnBuyClick();
                        shop.Hide();
                        break;
                    case 10:
                        CloseDialogue();
                        Until(() => Step > current, 900f);
                        CloseDialogue();
                        break;
                    case 11:
                        CloseDialogue();
                        Window.Get<GamePlayWindow>().DamageBoosterButton.onClick.Invoke();
                        Window.Get<DamageBoosterWindow>().OnBuyForGemsClick();
                        break;
                    case 12:
                        BoosterData.Data.LastSpawnTime = DateTime.Now.AddHours(-1).ToString();
                        CloseDialogue();
                        BoosterController.Instance.Drop.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        Window.Get<BoosterWindow>().ActivationButton.onClick.Invoke();
                        break;
                }

                Until(() => Step > current, 900f); Console.WriteLine("wave " + WaveData.Data.CurrentWave.GetValue() + " t " + Time.time + " fighting " + AircraftController.Instance.ActiveAircrafts.Count);
            }
        }

        [Fact]
        public void Probe()
        {
            Assert.Equal(0, Step);
            Assert.False(Window.Get<GamePlayWindow>().ShopButton.gameObject.activeSelf);
            WaveController.Instance.OnWaveCompleted += w => Console.WriteLine("completed " + w.Index + " t " + Time.time);
            WaveController.Instance.OnWaveFailed += w => Console.WriteLine("failed " + w.Index + " t " + Time.time);
            Window.OnWindowShownGlobal += w => Console.WriteLine("shown " + w.GetType().Name + " t " + Time.time);
            Window.OnWindowHiddenGlobal += w => Console.WriteLine("hidden " + w.GetType().Name + " t " + Time.time);
            PlayTo(13);
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }
}
