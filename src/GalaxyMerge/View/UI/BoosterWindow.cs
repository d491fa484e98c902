using System;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Opened by tapping a flying booster; ActivationButton activates it.
    /// </summary>
    public class BoosterWindow : Window
    {
        public Button ActivationButton;

        protected override Type GetWindowType() => typeof(BoosterWindow);
    }
}
