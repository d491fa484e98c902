/*
 * Keeps the sound and music switches as a profile section. Both start enabled.
 */
using System;

namespace GalaxyMerge.Profile
{
    public class SettingsData : ProfileNode<SettingsData.BasicDataContainer, SettingsData>
    {
        [Serializable]
        public class BasicDataContainer
        {
            public bool EnableSound;
            public bool EnableMusic;
        }

        public override BasicDataContainer GetDefaultData()
        {
            return new BasicDataContainer
            {
                EnableMusic = true,
                EnableSound = true
            };
        }
    }
}
