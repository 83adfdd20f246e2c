/*
 * Flat class record for list display: a subset of ClassInfoViewModel's fields without the term,
 * teacher, period and branch ids or IsFinished, and without change notification or unread
 * counters.
 */
namespace GallaTra.Models
{
    public class ListView_ClassInfo
    {
        public int ClassID { get; set; }
        public string ClassCode { get; set; }
        public string TermNo { get; set; }
        public string TeacherName { get; set; }
        public string ClassType { get; set; }
        public byte ClassTypeID { get; set; }
        public byte DepartmentID { get; set; }
        public string ClassPeriodType { get; set; }
        public string ClassNo { get; set; }
        public bool BoysGirls { get; set; }
        public int Cost { get; set; }
        public string StartDate { get; set; }
        public string ClassDaysTimes { get; set; }
        public string BranchTitle { get; set; }
        public bool IsOnline { get; set; }
    }
}
