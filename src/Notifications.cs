using System.Collections.Generic;
using UnityEngine;

public class Notifications
{
    public Notifications() { }

    public void SetNotification(string message, double delayTime, int badgeNumber = 1)
    {
    }

    public void ScheduleNotifications()
    {
        double day = 1;

        // Delays are multiples of day, giving seven reminders at 1, 2, 3, 4, 7, 14 and 30 days.
        List<double> rangeList = new List<double>() { day, day * 2, day * 3, day * 4, day * 7, day * 14, day * 30 };

        for (int i = 0; i < rangeList.Count; i++)
        {
            this.SetNotification("Collect your earnings!", rangeList[i], 1);

        }
    }

    public void ResetNotifications()
    {
    }

    public void NotificationStatus()
    {

    }

    public void RegisterForNotifications()
    {

    }

    public void Setup()
    {
    }
}
