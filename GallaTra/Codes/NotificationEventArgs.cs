/*
 * Event data carrying a notification's title and message text.
 */
using System;

namespace GallaTra.Codes
{
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
