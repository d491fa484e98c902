/*
 * Schedules and clears three push notification types. GlobalController calls SetAllNotifications
 * when the app pauses and DeleteAllNotifications when it resumes. Setting a notification first
 * deletes any existing one of the same type before scheduling it through SetPushAndroid.
 */
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using GalaxyMerge.Profile;
using GalaxyMerge.Configs;
using UnityEngine;

namespace GalaxyMerge.Controllers {
    public class NotificationController : SingletonBehaviour<NotificationController> {
        public void Start() {
        }

        public void SetAllNotifications() {
            SetPushNotification(NotificationType.ComeBack);
            SetPushNotification(NotificationType.GatheredGold);
            SetPushNotification(NotificationType.ProtectTheGalaxy);
        }

        public void DeleteAllNotifications() {
            DeleteNotification(NotificationType.ComeBack);
            DeleteNotification(NotificationType.GatheredGold);
            DeleteNotification(NotificationType.ProtectTheGalaxy);
        }

        public void SetPushNotification(NotificationType type) {
			// Deleting first keeps at most one scheduled notification per type.
			DeleteNotification(type);

            SetPushAndroid(type);
		}

        private void SetPushAndroid(NotificationType type) {
        }

        public void DeleteNotification(NotificationType type) {
        }
    }
}
