/*
 * Keeps a list of notification id and type pairs as a profile section. The list starts empty.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Controllers;

namespace GalaxyMerge.Profile
{
    public class NotificationData : ProfileNode<NotificationData.NotificationDataContainer, NotificationData>
    {
        [Serializable]
        public class NotificationDataContainer
        {
            /// <summary>
            /// The list starts empty, so callers can add to it without a null check.
            /// </summary>
            public List<SetNotification> Notifications;
        }

        [Serializable]
        public class SetNotification
        {
            public int notificationId;
            public NotificationType notificationType;
        }

        public override NotificationDataContainer GetDefaultData()
        {
            return new NotificationDataContainer
            {
                Notifications = new List<SetNotification>()
            };
        }
    }
}
