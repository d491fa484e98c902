/*
 * Shows a gameplay hint after the player has been idle. While activated and no window is open, it
 * counts time without key or mouse-button input. After 6 seconds it shows one finger animation and
 * resets the timer, so hints repeat every 6 idle seconds. The hints come in priority order: drag
 * two idle aircraft of the same level together, or drag an idle aircraft to the battle point if a
 * fighting slot is free, or else tap the merge controller's buy button when buying is possible.
 */
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View.UI;
using UnityEngine;

namespace GalaxyMerge.Controllers {
    public class IngameAssistLogic : SingletonController<IngameAssistLogic> {
        /// <summary>
        /// Drag target for the activate hint.
        /// </summary>
        private Vector3 _battlePoint = new Vector3(0, 4, 0);

        private bool _activated = false;

        private float _inactiveTimer = 0;

        private void Update() {
            // While a window is open, the idle timer pauses but keeps its value.
            if (!_activated || HasActiveWindows()) {
                return;
            }

            _inactiveTimer += Time.deltaTime;
            if(Input.anyKey) {
                _inactiveTimer = 0;
            }

            if(_inactiveTimer >= 6) {
                Assist();
            }
        }

        private bool HasActiveWindows() {
            return WindowsManager.Instance.AnyWindowsActive();
        }

        public void ActivateAssistLogic(bool activate) {
            _activated = activate;
        }

        private void Assist() {
            _inactiveTimer = 0;
            // Short-circuit order gives the priority. Activation is tried only if no merge is
            // possible, and buying only if neither is.
            if (!CanMerge() && !CanActivate()) {
                CanBuySuggested();
            }
        }

        private bool CanMerge() {
            // Checks every ordered pair and stops at the first idle pair with equal levels.
            // Checking only aircraft1's level against MaxLevel is enough because both levels are
            // equal. Max-level pairs are skipped.
            foreach(AircraftBehaviour aircraft1 in AircraftController.Instance.Aircrafts) {
                foreach (AircraftBehaviour aircraft2 in AircraftController.Instance.Aircrafts) {
                    if (aircraft1.CurrentAction == AircraftEnums.AircraftAction.None 
                        && aircraft2.CurrentAction == AircraftEnums.AircraftAction.None
                        && aircraft1 != aircraft2 
                        && aircraft1.Level != GlobalConfigManager.Main.MaxLevel
                        && aircraft1.Level == aircraft2.Level) {
                        AssistMerge(aircraft1, aircraft2);
                        return true;
                    }
                }
            }
            return false;
        }

        private void AssistMerge(AircraftBehaviour aircraft1, AircraftBehaviour aircraft2) {
            TutorialController.Instance.ShowFingerDragAnim(aircraft1.transform, aircraft2.transform.position, 3f);
        }
        private bool CanActivate() {
            // No activation hint is given once the fighting slots are full.
            if(AircraftController.Instance.MaxFightingAircraftsAmount == AircraftController.Instance.ActiveAircrafts.Count) {
                return false;
            }

            foreach (AircraftBehaviour aircraft in AircraftController.Instance.Aircrafts) {
                if (aircraft.CurrentAction == AircraftEnums.AircraftAction.None) {
                    AssistActivate(aircraft);
                    return true;
                }
            }

            return false;
        }
        private void AssistActivate(AircraftBehaviour aircraft) {
            TutorialController.Instance.ShowFingerDragAnim(aircraft.transform, _battlePoint, 3f);
        }

        private bool CanBuySuggested() {
            if (SwiftMerger.MergeController.Instance.CanBuySuggested) {
                AssistBuySuggested();
                return true;
            }
            return false;
        }

        private void AssistBuySuggested() {
            TutorialController.Instance.ShowFingerClickAnim(SwiftMerger.MergeController.Instance.BuyButton.transform, 2f);
        }
    }
}
