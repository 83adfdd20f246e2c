/*
 * Bindable class summary whose only change notifications come from the two unread counters; every
 * other property is a plain auto-property, so bindings to them do not refresh after load. Each
 * counter setter also raises StrAllNewItems, the combined count as text.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GallaTra.Models
{
    public class ClassInfoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int ClassID { get; set; }
        public string ClassCode { get; set; }
        public byte TermID { get; set; }
        public string TermNo { get; set; }
        public short TeacherID { get; set; }
        public string TeacherName { get; set; }
        public byte ClassTypeID { get; set; }
        public string ClassType { get; set; }
        public byte DepartmentID { get; set; }
        public byte ClassPeriodTypeID { get; set; }
        public string ClassPeriodType { get; set; }
        public string ClassNo { get; set; }
        public bool BoysGirls { get; set; }
        public int Cost { get; set; }
        public string StartDate { get; set; }
        public string ClassDaysTimes { get; set; }
        public byte BranchID { get; set; }
        public string BranchTitle { get; set; }
        public bool IsOnline { get; set; }
        public bool IsFinished { get; set; }

        private byte _NewReceivedMails;
        public byte NewReceivedMails
        {
            set
            {
                _NewReceivedMails = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NewReceivedMails"));
                // StrAllNewItems has no setter, so it is announced here; without this a badge
                // bound to it would not refresh when one count changes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StrAllNewItems"));
            }
            get
            {
                return _NewReceivedMails;
            }
        }

        private byte _NewChatMsgs;
        public byte NewChatMsgs
        {
            set
            {
                _NewChatMsgs = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NewChatMsgs"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StrAllNewItems"));
            }
            get
            {
                return _NewChatMsgs;
            }
        }

        public string StrAllNewItems
        {
            get
            {
                // The two bytes sum as an int (0 to 510); the "###" format prints no digit for
                // zero, so 0 + 0 gives an empty string, 2 + 3 gives "5" and 200 + 100 gives "300".
                return (NewReceivedMails + NewChatMsgs).ToString("###");
            }
        }
    }
}
