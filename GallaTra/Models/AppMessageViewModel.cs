/*
 * Plain data shape for an app message; CreatedOnSh is a separate settable string, not computed
 * from CreatedOn.
 */
using System;

namespace GallaTra.Models
{
    public class AppMessageViewModel
    {
        public int AppMessageID { get; set; }
        public DateTime CreatedOn { get; set; }
        public string SenderName { get; set; }
        public string MessageTitle { get; set; }
        public string MessageText { get; set; }
        public string CreatedOnSh { get; set; }
    }
}
