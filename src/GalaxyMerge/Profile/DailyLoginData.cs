/*
 * Keeps the daily login day, streak and last login times as a profile section.
 */
using System;
using GalaxyMerge.Controllers;

namespace GalaxyMerge.Profile
{
    public class DailyLoginData : ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>
    {
        [Serializable]
        public class DailyLoginContainer
        {
            public int CurrentDay;
            public int CurrentStreak;
            public string LastLoginDate;
            public string LastLoginSubscriptionDate;
        }

        public override DailyLoginContainer GetDefaultData()
        {
            // Subtracting the current hour count moves the time back to the same minute past
            // midnight today; for example, 15:40 becomes 00:40.
            return new DailyLoginContainer
            {
                CurrentDay = 0,
                CurrentStreak = 0,
                LastLoginDate = DateTime.Now.AddHours(-DateTime.Now.Hour).ToString()
            };
        }
    }
}
