using System;
using System.Linq;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

public class LifecycleTests
{
    [Fact]
    public void RemindersAreScheduledWhenTheGameIsLeftAndClearedAtTheNextStart()
    {
        Fresh.Data();
        Fresh.Game();
        Assert.NotEqual(NotificationType.None, NotificationServices.enabledNotificationTypes);
        Assert.Empty(NotificationServices.scheduledLocalNotifications);

        PlayerLoop.SendApplicationPause(true);
        LocalNotification[] reminders = NotificationServices.scheduledLocalNotifications;
        Assert.Equal(new[] { 1, 2, 3, 4, 7, 14, 30 }, reminders.Select(r => (int)Math.Round((r.fireDate - DateTime.Now).TotalDays)));
        Assert.All(reminders, r => Assert.Equal("Collect your earnings!", r.alertBody));

        Fresh.Restart(1);
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
    }
}
