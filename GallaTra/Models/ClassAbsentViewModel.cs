/*
 * Bindable attendance row for one student: IsAbsent and IsMovajah raise PropertyChanged on every
 * set, even when the value is unchanged, and clearing IsAbsent also clears IsMovajah.
 */
using System;

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GallaTra.Models
{
    public class ClassAbsentViewModel : INotifyPropertyChanged
    {
        public int RegisterId { get; set; }
        public string StudentCode { get; set; }
        public string StudentName { get; set; }
        
        private bool _IsAbsent;
        public bool IsAbsent
        {
            set
            {
                _IsAbsent = value;
                // Only a false value touches IsMovajah: it writes the backing field directly and
                // raises that change before IsAbsent's, while setting true leaves IsMovajah as it
                // was.
                if (value == false)
                {
                    _IsMovajah = false;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsMovajah"));
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsAbsent"));
            }
            get
            {
                return _IsAbsent;
            }
        }

        public DateTime? AbsenceDate { get; set; }

        private bool _IsMovajah;
        public bool IsMovajah
        {
            set
            {
                _IsMovajah = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsMovajah"));
            }
            get
            {
                return _IsMovajah;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    
}
