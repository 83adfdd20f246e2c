/*
 * Data shapes for a branch listing: each branch carries its title, address, decimal coordinates
 * and a list of phone entries, each with a numeric type and separate display and call-number
 * strings.
 */
using System.Collections.Generic;

namespace GallaTra.Models
{
    public class BranchPhonesViewModel
    {
        public byte PhoneType { get; set; }
        public string PhoneTitle { get; set; }
        public string PhoneText { get; set; }
        public string PhoneCallNumber { get; set; }
    }

    public class BranchesViewModel
    {
         public string BranchTitle { get; set; }
         public string BranchAddress { get; set; }
         public decimal LocationLatitude { get; set; }
         public decimal LocationLongitude { get; set; }
         public List<BranchPhonesViewModel> BranchPhones { get; set; }
    }
}
