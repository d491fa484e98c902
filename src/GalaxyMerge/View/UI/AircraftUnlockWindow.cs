using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Announces a newly reached aircraft level with the aircraft's big sprite.
    /// </summary>
    public class AircraftUnlockWindow : Window
    {
        [SerializeField] private Image _aircraftImage;

        protected override Type GetWindowType() => typeof(AircraftUnlockWindow);

        public void Show(AircraftConfig config)
        {
            // The sprite is set before Show, so the window opens with the new aircraft. It comes
            // from the prefab, not from the config.
            _aircraftImage.sprite = AircraftController.Instance.GetPrefab(config).BigSprite;
            Show();
        }
    }
}
