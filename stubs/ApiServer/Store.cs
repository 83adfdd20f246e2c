// Stand-in for the institute's Web API server: the in-memory store and its seed data.
using System.Globalization;
using System.Text.Json;

namespace ApiServer
{
    public class Teacher { public int UserId { get; set; } public string Username { get; set; } public string Password { get; set; } public string FullName { get; set; } public string PicUrl { get; set; } }
    public class KeyValue { public int key { get; set; } public string value { get; set; } }
    public class ClassInfo
    {
        public int ClassID { get; set; } public string ClassCode { get; set; } public byte TermID { get; set; } public string TermNo { get; set; }
        public short TeacherID { get; set; } public string TeacherName { get; set; } public byte ClassTypeID { get; set; } public string ClassType { get; set; }
        public byte DepartmentID { get; set; } public byte ClassPeriodTypeID { get; set; } public string ClassPeriodType { get; set; } public string ClassNo { get; set; }
        public bool BoysGirls { get; set; } public int Cost { get; set; } public string StartDate { get; set; } public string ClassDaysTimes { get; set; }
        public byte BranchID { get; set; } public string BranchTitle { get; set; } public bool IsOnline { get; set; } public bool IsFinished { get; set; }
        public int NewReceivedMails { get; set; } public int NewChatMsgs { get; set; }
    }
    public class Student { public int StudentId { get; set; } public string StudentCode { get; set; } public string StudentName { get; set; } }
    public class Register { public int RegisterId { get; set; } public int StudentId { get; set; } public int ClassId { get; set; } }
    public class MainAction { public int ClassTypeID { get; set; } public short ActionId { get; set; } public string ActionName { get; set; } public short MaxScore { get; set; } }
    public class Session
    {
        public int ClassSessionId { get; set; } public int ClassId { get; set; } public double HoursAgo { get; set; } public DateTime SessionDate { get; set; }
        public byte SessionNo { get; set; } public int ValidatedById { get; set; } public byte ValidatedByType { get; set; }
    }
    public class ClassWork
    {
        public int ClassSessionId { get; set; } public int StudentId { get; set; } public int RegisterId { get; set; } public string StudentCode { get; set; }
        public string StudentName { get; set; } public byte AbsentStatus { get; set; } public byte WorkStatus { get; set; } public string Note { get; set; }
    }
    public class Grade { public int RegisterId { get; set; } public short ActionId { get; set; } public string ActionName { get; set; } public short MaxScore { get; set; } public decimal Score { get; set; } }
    public class StudentGrades { public int StudentId { get; set; } public string StudentCode { get; set; } public string StudentName { get; set; } public List<Grade> GradesList { get; set; } }
    public class StudentSundryGrade { public int StudentId { get; set; } public string StudentCode { get; set; } public string StudentName { get; set; } public Grade Grade { get; set; } }
    public class Chat
    {
        public long ChatId { get; set; } public int ClassId { get; set; } public int StudentId { get; set; } public short TeacherId { get; set; }
        public string SenderName { get; set; } public DateTime SendDate { get; set; } public string ChatMsg { get; set; }
    }
    public class Mail
    {
        public int MailMessageId { get; set; } public int ClassId { get; set; } public int TeacherId { get; set; } public int StudentId { get; set; }
        public bool FromTeacher { get; set; } public string Subject { get; set; } public string Body { get; set; } public string FileName { get; set; }
        public string FileText { get; set; } public byte Status { get; set; } public DateTime CreatedOn { get; set; }
    }
    public class MailMessage { public byte[] DataBytes { get; set; } public string FileName { get; set; } public string Subject { get; set; } public string Body { get; set; } public int SenderId { get; set; } public int ClassId { get; set; } public int ReceiverId { get; set; } }
    public class AppMessage
    {
        public int AppMessageID { get; set; } public string UserType { get; set; } public int UserId { get; set; } public string SenderName { get; set; }
        public string MessageTitle { get; set; } public string MessageText { get; set; } public DateTime CreatedOn { get; set; }
        public string CreatedOnSh => Store.Shamsi(CreatedOn);
    }
    public class News
    {
        public Guid NewsId { get; set; } public int CategoryId { get; set; } public string NewsTitle { get; set; } public string ImageName { get; set; }
        public DateTime CreatedOn { get; set; } public string Html { get; set; }
        public string CreatedOnSh => Store.Shamsi(CreatedOn);
    }
    public class BranchPhone { public byte PhoneType { get; set; } public string PhoneTitle { get; set; } public string PhoneText { get; set; } public string PhoneCallNumber { get; set; } }
    public class Branch { public string BranchTitle { get; set; } public string BranchAddress { get; set; } public decimal LocationLatitude { get; set; } public decimal LocationLongitude { get; set; } public List<BranchPhone> BranchPhones { get; set; } }
    public class Discontent
    {
        public int DiscontentId { get; set; } public DateTime CreatedOn { get; set; } public string FName { get; set; } public string LName { get; set; }
        public string Phone { get; set; } public string Email { get; set; } public string DiscontentText { get; set; } public byte Status { get; set; }
    }

    public class Store
    {
        public string MinAppVersion { get; set; }
        public string UpdateMessage { get; set; }
        public string UpdateUrl { get; set; }
        public string AboutHtml { get; set; }
        public List<Teacher> Teachers { get; set; } = new();
        public List<KeyValue> Terms { get; set; } = new();
        public List<ClassInfo> Classes { get; set; } = new();
        public List<Student> Students { get; set; } = new();
        public List<Register> Registers { get; set; } = new();
        public List<MainAction> MainActions { get; set; } = new();
        public List<KeyValue> SundryScoreTypes { get; set; } = new();
        public List<Session> Sessions { get; set; } = new();
        public List<ClassWork> ClassWorks { get; set; } = new();
        public List<Grade> Grades { get; set; } = new();
        public List<Grade> SundryGrades { get; set; } = new();
        public List<Chat> Chats { get; set; } = new();
        public List<Mail> Mails { get; set; } = new();
        public List<AppMessage> AppMessages { get; set; } = new();
        public List<News> News { get; set; } = new();
        public List<Branch> Branches { get; set; } = new();
        public List<Discontent> Discontents { get; set; } = new();
        public Dictionary<int, byte[]> Files { get; } = new();

        /// <summary>
        /// Loads the seed data; session dates are set relative to now.
        /// </summary>
        public static Store Load(string path)
        {
            var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
            foreach (var session in store.Sessions)
                session.SessionDate = DateTime.Now.AddHours(-session.HoursAgo);
            foreach (var mail in store.Mails.Where(m => m.FileText != null))
                store.Files[mail.MailMessageId] = System.Text.Encoding.UTF8.GetBytes(mail.FileText);
            return store;
        }

        public static string Shamsi(DateTime date)
        {
            var calendar = new PersianCalendar();
            return $"{calendar.GetYear(date):0000}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00} {date:HH:mm}";
        }

        public Student Student(int studentId) => Students.Single(s => s.StudentId == studentId);

        public IEnumerable<Register> ClassRegisters(int classId) => Registers.Where(r => r.ClassId == classId);

        public int NewReceivedMails(ClassInfo info) => Mails.Count(m => m.ClassId == info.ClassID && !m.FromTeacher && m.TeacherId == info.TeacherID && m.Status == 0);

        /// <summary>
        /// Student lines after the teacher's last line in the class.
        /// </summary>
        public int NewChatMsgs(ClassInfo info)
        {
            var chats = Chats.Where(c => c.ClassId == info.ClassID).ToList();
            long lastTeacherChat = chats.Where(c => c.TeacherId == info.TeacherID).Select(c => c.ChatId).DefaultIfEmpty(0).Max();
            return chats.Count(c => c.StudentId != 0 && c.ChatId > lastTeacherChat);
        }

        public string FileUrl(Mail mail) => string.IsNullOrEmpty(mail.FileName) ? "" : $"EvvomexFtpRoot/Mails/{mail.MailMessageId}/{mail.FileName}";
    }
}
