/*
 * Grade shapes: GradesViewModel holds one scored action for a registration and raises a change
 * only for Score, while the three student types carry a list of grades, a single grade, or just
 * identity.
 */
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GallaTra.Models
{
    public class GradesViewModel : INotifyPropertyChanged
    {
        public int RegisterId { get; set; }
        public short ActionId { get; set; }
        public string ActionName { get; set; }
        public short MaxScore { get; set; }
        private decimal _Score;
        /// <summary>
        /// The setter stores any decimal and raises its change on every set; it does not compare
        /// the value against MaxScore.
        /// </summary>
        public decimal Score
        {
            get
            {
                return _Score;
            }
            set
            {
                _Score = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Score"));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class StudentGradesViewModel
    {
        public int StudentId { get; set; }
        public string StudentCode { get; set; }
        public string StudentName { get; set; }
        public List<GradesViewModel> GradesList { get; set; }
    }

    public class StudentSundryGradesViewModel
    {
        public int StudentId { get; set; }
        public string StudentCode { get; set; }
        public string StudentName { get; set; }
        public GradesViewModel Grade { get; set; }
    }

    public class StudentSimpleInfoViewModel
    {
        public int StudentId { get; set; }
        public string StudentCode { get; set; }
        public string StudentName { get; set; }
    }

}
