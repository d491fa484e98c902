using System;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Remote settings that can force a config reload. No remote source is set up, so no reload is
    /// ever forced.
    /// </summary>
    public static class GoogleRemoteSettings
    {
        public static void IsNeedToForceUpdate(Action<bool> callback)
        {
            callback(false);
        }
    }
}
