/*
 * Data shape for a discontent record: the sender's name and contact fields, the text, a byte
 * Status, and nullable ModifiedBy and ModifiedOn.
 */
using System;


namespace GallaTra.Models
{
    public class Discontent
    {
        public int DiscontentId { get; set; }
        public DateTime CreatedOn { get; set; }
        public short? ModifiedBy { get; set; }
        public DateTime? ModifiedOn { get; set; }

        public string FName { get; set; }
        public string LName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }

        public string DiscontentText { get; set; }
        public byte Status { get; set; }
    }
}
