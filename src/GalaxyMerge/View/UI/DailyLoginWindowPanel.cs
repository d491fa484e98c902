/*
 * Runs the daily login reward: from the saved last-login date and day counter it decides whether a
 * reward is due, grants that day's item, then opens a second popup that pays gems equal to the
 * login streak. CheckReward is the entry point. ReceiveReward updates the streak, shows the day's
 * reward, stamps the date, then advances, wraps and saves the day counter. The streak popup opens
 * only after the day's reward window closes, through a one-shot handler and a short delay.
 * OnSetUpDone lights the streak nodes and marks the due day's item available.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using UnityEngine;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class DailyLoginWindowPanel : ShopWindow<DailyLoginConfig, DailyLoginItem>
    {
        [SerializeField] private List<UpgradeNode> nodes = new List<UpgradeNode>();
        
        [SerializeField] private RectTransform _supportContainer;
        [SerializeField] private RectTransform _commonContainer;
        
        private Image icon;
        
        
        protected override Type GetWindowType()
        {
            return typeof(DailyLoginWindowPanel);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // A normalized vertical position of 1 scrolls the list to its top each time the panel
            // opens.
            GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
        }

        
        /// <summary>
        /// Uses the same conditions as CheckReward but changes no data: true once at least a day
        /// has passed since the stored date, or when no day has been claimed yet (CurrentDay 0).
        /// </summary>
        private bool ReadyToReceive()
        {
            DateTime lastLoginDate = DateTime.Parse(DailyLoginData.Data.LastLoginDate);
            DateTime today = DateTime.Now;
            
            if ((today - lastLoginDate).TotalDays >= 1 && (today - lastLoginDate).TotalDays < 2)
                return true;
            
            if ((today - lastLoginDate).TotalDays >= 2 || DailyLoginData.Data.CurrentDay == 0)
                return true;
            
            return false;
        }
        
        /// <summary>
        /// A gap of one to under two days keeps the streak, and two or more days, or a first claim
        /// with CurrentDay 0, restarts it. Under one day grants nothing, so 1.5 days calls
        /// ReceiveReward(true).
        /// </summary>
        public void CheckReward()
        {
            DateTime lastLoginDate = DateTime.Parse(DailyLoginData.Data.LastLoginDate);
            DateTime today = DateTime.Now;
            
            if ((today - lastLoginDate).TotalDays >= 1 && (today - lastLoginDate).TotalDays < 2)
            {
                ReceiveReward(true);
                return;
            }
            
            if ((today - lastLoginDate).TotalDays >= 2 || DailyLoginData.Data.CurrentDay == 0)
            {
                ReceiveReward(false);
            }
        }

        private void ReceiveReward(bool keepStreak)
        {
            if (DailyLoginData.Data.CurrentDay == 0)
                DailyLoginData.Data.CurrentDay = 1;
            
            if (keepStreak)
                DailyLoginData.Data.CurrentStreak = DailyLoginData.Data.CurrentStreak == 5 ? 5 : DailyLoginData.Data.CurrentStreak + 1;
            else
                DailyLoginData.Data.CurrentStreak = 1;

            // Runs before CurrentDay is incremented, so its index, CurrentDay - 1, points at the
            // day being claimed.
            ReceiveDailyReward();

            DateTime dateTime = DateTime.Now;
            // Subtracting the current hour and minute moves the stored time to the start of today,
            // keeping the seconds (14:37:20 becomes 00:00:20), so the next check counts days from
            // this day's start.
            dateTime = dateTime.AddHours(-DateTime.Now.Hour);
            dateTime = dateTime.AddMinutes(-DateTime.Now.Minute);

            DailyLoginData.Data.LastLoginDate = dateTime.ToString();

            DailyLoginData.Data.CurrentDay++;
            // Wraps back to day 1 once the last entry is granted.
            if (DailyLoginData.Data.CurrentDay > DailyLoginConfigManager.Instance.Items.Count)
            {
                DailyLoginData.Data.CurrentDay = 1;
            }
            DailyLoginData.Save();
        }
        
        private void ReceiveDailyReward()
        {
            int index = DailyLoginData.Data.CurrentDay - 1;
            
            DailyRewardWindow drWindow = Window.Get<DailyRewardWindow>();
            string titleText = "Your reward";
            DailyLoginConfig config = Items[index].Item;
            string descText = config.Description;
            Items[index].RecieveItem();
            
            drWindow.ShowReward(titleText, descText, config.PrefabWithEffect);
            // The streak reward waits for this window to close, and the handler removes itself so
            // it runs once per grant.
            drWindow.OnWindowClosed += OpeningStreakRewardWindow;
        }        
        
        private void OpeningStreakRewardWindow()
        {
            Window.Get<DailyRewardWindow>().OnWindowClosed -= OpeningStreakRewardWindow;
            StartCoroutine(WaitBeforeOpeningStreakRewardWindow());
        }

        private System.Collections.IEnumerator WaitBeforeOpeningStreakRewardWindow()
        {
            yield return new WaitForSeconds(0.1f);
            ReceiveStreakReward();
        }
        
        private void ReceiveStreakReward()
        {
            DailyRewardWindow drWindow = Window.Get<DailyRewardWindow>();
            int index = DailyLoginData.Data.CurrentDay - 1;
            DailyLoginConfig nodeConfig = Items[index].Item;
            string titleText = "Your reward for login streak";
            // The gem payout equals the streak, so a streak of 3 adds 3 gems; the null prefab
            // makes DailyRewardWindow show its gem prefab.
            int gems = DailyLoginData.Data.CurrentStreak;
            string descText = gems + " gems";
            
            drWindow.ShowReward(titleText, descText, null);

            ShopManager.Instance.Gems += gems;
        }
        
        protected override void OnSetUpDone()
        {
            base.OnSetUpDone();
            
            for (int i = 0; i < nodes.Count; i++)
                nodes[i].SetUpgraded(DailyLoginData.Data.CurrentStreak >= i + 1);

            if (ReadyToReceive())
            {
                // A first run with CurrentDay 0 maps to the first item; otherwise the due item is
                // at CurrentDay - 1.
                int index = DailyLoginData.Data.CurrentDay == 0
                        ? 0
                        : DailyLoginData.Data.CurrentDay - 1;

                Items[index].SetAvailable();
            }
        }

        protected override List<DailyLoginConfig> GetConfigs()
        {
            return DailyLoginConfigManager.Instance.Items;
        }
    }
}
