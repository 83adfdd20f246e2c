/*
 * Declares a notification contract: setup, scheduling that returns an integer, receiving, and a
 * NotificationReceived event.
 */
using System;

namespace GallaTra.Codes
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;

        void Initialize();

        int ScheduleNotification(string title, string message);

        void ReceiveNotification(string title, string message);
    }
}
