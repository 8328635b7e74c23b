// Stands in for NotificationController, the game's bridge to the device's local notifications.
// Nothing reaches a device: scheduled notifications are kept in Scheduled until cancelled.
using System;
using System.Collections.Generic;

public static class NotificationController
{
    /// <summary>One scheduled local notification.</summary>
    public class Notification
    {
        public int Seconds;          // delay from the moment it was scheduled
        public DateTime FireTime;    // when it would show
        public string Title;
        public string Message;
        public string Button;
        public string Id;
    }

    /// <summary>The notifications waiting to show, in the order they were scheduled.</summary>
    public static readonly List<Notification> Scheduled = new List<Notification>();

    public static void ScheduleLocalNotification(int seconds, string title, string message, string button, string id)
    {
        Scheduled.Add(new Notification
        {
            Seconds = seconds,
            FireTime = DateTime.Now.AddSeconds(seconds),
            Title = title,
            Message = message,
            Button = button,
            Id = id
        });
    }

    public static void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
    }
}
