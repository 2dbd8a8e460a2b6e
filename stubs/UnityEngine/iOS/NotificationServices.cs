// Stand-in for the engine's local-notification service (UnityEngine.iOS): the device keeps the
// notifications scheduled with it, and the player allows the types the game asks for.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public sealed class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertBody { get; set; }
        public int applicationIconBadgeNumber { get; set; }
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

        public static NotificationType enabledNotificationTypes { get; private set; }

        public static LocalNotification[] scheduledLocalNotifications
        {
            get { return scheduled.ToArray(); }
        }

        public static void RegisterForNotifications(NotificationType notificationTypes)
        {
            enabledNotificationTypes = notificationTypes;
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            scheduled.Add(notification);
        }

        public static void CancelAllLocalNotifications()
        {
            scheduled.Clear();
        }

        // Clears the notifications already delivered; none are kept here.
        public static void ClearLocalNotifications()
        {
        }
    }
}
