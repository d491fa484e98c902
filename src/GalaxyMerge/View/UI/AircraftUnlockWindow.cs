using System;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Announces a newly reached aircraft level.
    /// </summary>
    public class AircraftUnlockWindow : Window
    {
        protected override Type GetWindowType() => typeof(AircraftUnlockWindow);
    }
}
