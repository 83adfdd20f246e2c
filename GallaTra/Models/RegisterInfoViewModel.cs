/*
 * Data shape for one registration: dates as preformatted strings, integer cost, discount and paid
 * sum, and a print note.
 */
namespace GallaTra.Models
{
    public class RegisterInfoViewModel
    {
        public string RegDate { get; set; }
        public int Cost { get; set; }
        public int Discount { get; set; }
        public int SumPaid { get; set; }
        public string MustPayDate { get; set; }
        public string PrintNote { get; set; }
    }
}
