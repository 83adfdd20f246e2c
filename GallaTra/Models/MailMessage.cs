/*
 * Two mail shapes: MailMessage carries a message with its attachment as raw bytes plus sender,
 * class and receiver ids, while MailMessageViewModel describes a listed message whose file is
 * referenced by URL.
 */
using System;

namespace GallaTra.Models
{
    public class MailMessage
    {
        public byte[] DataBytes { get; set; }
        public string FileName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public int SenderId { get; set; }
        public int ClassId { get; set; }
        public int ReceiverId { get; set; }
    }

    public class MailMessageViewModel
    {
        public int MailMessageId { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedOnSh { get; set; }
        public string FileUrl { get; set; }
        public string FileName { get; set; }
        public string SenderName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public byte Status { get; set; }
        /// <summary>
        /// True for any non-empty FileName, including whitespace; FileUrl is not checked.
        /// </summary>
        public bool HasFile
        {
            get
            {
                return !string.IsNullOrEmpty(FileName);
            }
        }

        /// <summary>
        /// Same rule as HasFile, applied to Body.
        /// </summary>
        public bool HasBody
        {
            get
            {
                return !string.IsNullOrEmpty(Body);
            }
        }

    }
}
