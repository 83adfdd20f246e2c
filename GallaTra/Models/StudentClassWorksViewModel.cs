/*
 * Bindable per-session record of one student's attendance, work grade and note. AbsentStatus
 * drives the others: any value other than Present resets WorkStatus to Unknown and Note to an
 * empty string, and IsPresent is derived from it. The two Str properties map the stored bytes to
 * Persian labels for display.
 */
using GallaTra.Codes;

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GallaTra.Models
{
    public class StudentClassWorksViewModel : INotifyPropertyChanged
    {
        public int ClassSessionId { get; set; }
        public int StudentId { get; set; }
        public int RegisterId { get; set; }
        public string StudentCode { get; set; }
        public string StudentName { get; set; }
        /// <summary>
        /// Derived only from AbsentStatus; its change is raised by the AbsentStatus setter.
        /// </summary>
        public bool IsPresent
        {
            get
            {
                return AbsentStatus == (byte)PublicEnums.AbsentStatus.Present;
            }
        }

        private byte _AbsentStatus;
        public byte AbsentStatus
        {
            set
            {
                _AbsentStatus = value;
                // For any non-Present value the backing fields are written directly, bypassing the
                // WorkStatus and Note setters, so both change events are raised by hand; marking a
                // student absent discards any grade or note.
                if (value != (byte)PublicEnums.AbsentStatus.Present)
                {
                    _WorkStatus = (byte)PublicEnums.WorkStatus.Unknown;
                    _Note = "";
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WorkStatus"));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Note"));
                }
                // Raised on every set, including Present and unchanged values; IsPresent must
                // follow because it has no setter of its own.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AbsentStatus"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsPresent"));
            }
            get
            {
                return _AbsentStatus;
            }
        }

        private byte _WorkStatus;
        public byte WorkStatus
        {
            get
            {
                return _WorkStatus;
            }
            set
            {
                _WorkStatus = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WorkStatus"));
            }
        }

        private string _Note;
        public string Note
        {
            get
            {
                return _Note;
            }
            set
            {
                _Note = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Note"));
            }
        }

        /// <summary>
        /// Maps _AbsentStatus to a Persian label, with an empty string for any byte outside the
        /// four listed values; no setter raises a change for this property, so bound views see new
        /// text only when they read it again.
        /// </summary>
        public string AbsentStatusStr
        {
            get
            {
                switch (_AbsentStatus)
                {
                    case (byte)PublicEnums.AbsentStatus.Unknown:
                        return "نامشخص";

                    case (byte)PublicEnums.AbsentStatus.Present:
                        return "حاضر";

                    case (byte)PublicEnums.AbsentStatus.AbsentMovajah:
                        return "غیبت موجه";

                    case (byte)PublicEnums.AbsentStatus.AbsentNaMovajah:
                        return "غیبت غیرموجه";

                    default:
                        return "";
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same mapping for _WorkStatus across five grades, empty for any other byte; after
        /// AbsentStatus resets the grade this returns the Unknown label.
        /// </summary>
        public string WorkStatusStr
        {
            get
            {
                switch (_WorkStatus)
                {
                    case (byte)PublicEnums.WorkStatus.Unknown:
                        return "نامشخص";

                    case (byte)PublicEnums.WorkStatus.Poor:
                        return "ضعیف";

                    case (byte)PublicEnums.WorkStatus.Med:
                        return "متوسط";

                    case (byte)PublicEnums.WorkStatus.Good:
                        return "خوب";

                    case (byte)PublicEnums.WorkStatus.Exelent:
                        return "عالی";

                    default:
                        return "";
                }
            }
        }
    }
}
