/*
 * Data shape for one SimpleEvvomexNew item identified by a Guid, with a separately stored
 * CreatedOnSh string.
 */
using System;

namespace GallaTra.Models
{
    public class SimpleEvvomexNew
    {
        public Guid NewsId { get; set; }
        public DateTime CreatedOn { get; set; }
        public string ImageName { get; set; }
        public string NewsTitle { get; set; }
        public string CreatedOnSh { get; set; }
    }
}
