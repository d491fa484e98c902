// Stand-in for the remote-settings service that tells the game whether to force a fresh config
// load (it is not available here): it always answers that no forced update is needed.
using System;

namespace GalaxyMerge.Managers
{
    public static class GoogleRemoteSettings
    {
        public static void IsNeedToForceUpdate(Action<bool> callback)
        {
            callback(false);
        }
    }
}
