/*
 * Data shape for one chat message with its sender, class, student and teacher ids, and color
 * strings for display.
 */
using System;

namespace GallaTra.Models
{
    public class Chat
    {
        public long ChatId { get; set; }
        public int ClassId { get; set; }
        public int StudentId { get; set; }
        public short TeacherId { get; set; }
        public string SenderName { get; set; }
        public DateTime SendDate { get; set; }
        /// <summary>
        /// Computed on every read from SendDate through PublicTools.MiladiToShamsiTime; it has no
        /// setter and raises no change event.
        /// </summary>
        public string SendDateSh
        {
            get
            {
                return PublicTools.MiladiToShamsiTime(SendDate);
            }
        }
        public string ChatMsg { get; set; }

        public string TextColor { get; set; }
        public string BorderColor { get; set; }
        public string BackgroundColor { get; set; }
    }
}
