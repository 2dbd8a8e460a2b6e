/*
 * Schedules local notifications through Unity's iOS NotificationServices. ScheduleNotifications
 * first clears every earlier notification, then queues the same reminder at fixed day offsets.
 * NotificationStatus reports the enabled notification types to Facebook through GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;

public class Notifications
{
    public Notifications() { }

    public void SetNotification(string message, double delayTime, int badgeNumber = 1)
    {
        LocalNotification notification = new LocalNotification();
        // delayTime counts days, so 1.5 fires 36 hours after now in device local time.
        notification.fireDate = System.DateTime.Now.AddDays(delayTime);
        notification.alertBody = message;
        notification.applicationIconBadgeNumber = badgeNumber;
        NotificationServices.ScheduleLocalNotification(notification);
    }

    public void ScheduleNotifications()
    {
        // The reminders of an earlier leave go first, so each day is reminded once.
        ResetNotifications();
        double day = 1;

        // Seven reminders fire at 1, 2, 3, 4, 7, 14 and 30 days, each setting the badge to 1.
        List<double> rangeList = new List<double>() { day, day * 2, day * 3, day * 4, day * 7, day * 14, day * 30 };

        for (int i = 0; i < rangeList.Count; i++)
        {
            this.SetNotification("Collect your earnings!", rangeList[i], 1);

        }
    }

    public void ResetNotifications()
    {
        // Clear removes notifications already delivered; Cancel removes those still scheduled.
        NotificationServices.ClearLocalNotifications();
        NotificationServices.CancelAllLocalNotifications();
    }

    public void NotificationStatus()
    {
        NotificationType enabled = NotificationServices.enabledNotificationTypes;
        Debug.Log("[Notifications] Enabled: " + enabled);
        // Success is "True" when any notification type is enabled, and "False" for None.
        GameManager.manager.LogFBEvent(FBEvent.Notifications, "notifications", enabled.ToString(), (enabled != NotificationType.None).ToString());
    }

    public void RegisterForNotifications()
    {
        NotificationServices.RegisterForNotifications(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
    }

    public void Setup()
    {
    }
}
