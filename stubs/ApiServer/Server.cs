// Stand-in for the institute's Web API server: the addresses that ApiServices calls.
namespace ApiServer
{
    public static class Server
    {
        /// <summary>
        /// Builds the server; --data PATH loads another seed file, --urls sets where it listens
        /// (http://localhost:5080 by default).
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://localhost:5080");
            var store = Store.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            Map(app, store);
            return app;
        }

        static void Changed(string what) => Console.WriteLine("stored: " + what);

        static void Map(WebApplication app, Store store)
        {
            var api = app.MapGroup("api").AddEndpointFilter(async (context, next) =>
            {
                lock (store)
                    return next(context).AsTask().Result;
            });

            api.MapGet("Public/GetCurrentDateTime", () => DateTime.Now);
            api.MapGet("Public/ValidateAppVersion", (byte userType, string appVer) =>
                Version.TryParse(appVer, out var version) && version >= Version.Parse(store.MinAppVersion)
                    ? new { UserId = 0, FullName = "", PicUrl = "" }
                    : new { UserId = 1, FullName = store.UpdateMessage, PicUrl = store.UpdateUrl });

            api.MapGet("Account/GetLoginInfoByVer", (string userName, string password, byte userType, string appVer) =>
            {
                var teacher = store.Teachers.SingleOrDefault(t => t.Username == userName && t.Password == password);
                return teacher == null
                    ? Results.NotFound()
                    : Results.Ok(new { teacher.UserId, teacher.Username, teacher.FullName, UserType = "teacher", UserTypeNum = 2, teacher.PicUrl });
            });

            api.MapGet("Classes/GetTeacherClassesAsync2", (int teacherId) =>
                store.Classes.Where(c => c.TeacherID == teacherId).Select(c =>
                {
                    c.NewReceivedMails = store.NewReceivedMails(c);
                    c.NewChatMsgs = store.NewChatMsgs(c);
                    return c;
                }).ToList());
            api.MapGet("Classes/GetClassInfoAsync", (int classId) => store.Classes.Single(c => c.ClassID == classId));
            api.MapGet("Classes/GetClassStudentsAsync", (int classId) => store.ClassRegisters(classId).Select(r => store.Student(r.StudentId)).ToList());

            api.MapGet("Register/GetLatestTerms", (int count) => store.Terms.OrderByDescending(t => t.key).Take(count).ToList());
            api.MapGet("Register/GetClassCodesConAsync", (int boysGirls, int termId, int teacherId) =>
                store.Classes.Where(c => c.BoysGirls == (boysGirls == 1) && c.TermID == termId && c.TeacherID == teacherId)
                    .Select(c => new KeyValue { key = c.ClassID, value = c.ClassCode }).ToList());

            MapClassWorks(api, store);
            MapGrades(api, store);
            MapMail(app, api, store);

            api.MapGet("Chat/GetChatMsgs", (int classId, long latestChatId) =>
                store.Chats.Where(c => c.ClassId == classId && c.ChatId > latestChatId).OrderBy(c => c.ChatId).ToList());
            api.MapPost("Chat/SetChatMsg", (Chat chat) =>
            {
                chat.ChatId = store.Chats.Select(c => c.ChatId).DefaultIfEmpty(0).Max() + 1;
                store.Chats.Add(chat);
                Changed($"chat {chat.ChatId} in class {chat.ClassId}: {chat.ChatMsg}");
                return Results.Ok();
            });

            api.MapGet("AppMessages/GetUserAppMessages", (string userType, int userId) =>
                store.AppMessages.Where(m => m.UserType == userType && m.UserId == userId).OrderByDescending(m => m.CreatedOn).ToList());
            api.MapGet("News/GetCategoryNews", (int categoryId) =>
                store.News.Where(n => n.CategoryId == categoryId).OrderByDescending(n => n.CreatedOn)
                    .Select(n => new { n.NewsId, n.CreatedOn, n.ImageName, n.NewsTitle, n.CreatedOnSh }).ToList());
            api.MapGet("Branches/GetBranches", () => store.Branches);
            api.MapPost("Discontents/PostDiscontent", (Discontent discontent) =>
            {
                if (string.IsNullOrWhiteSpace(discontent.DiscontentText))
                    return Results.BadRequest();
                discontent.DiscontentId = store.Discontents.Count + 1;
                store.Discontents.Add(discontent);
                Changed($"discontent {discontent.DiscontentId} from {discontent.FName} {discontent.LName}");
                return Results.Ok();
            });

            app.MapGet("Page/m/About", () => Results.Content(store.AboutHtml, "text/html"));
            app.MapGet("Page/m/News/{id}", (Guid id) =>
            {
                lock (store)
                {
                    var news = store.News.SingleOrDefault(n => n.NewsId == id);
                    return news == null ? Results.NotFound() : Results.Content(news.Html, "text/html");
                }
            });
        }

        static void MapClassWorks(RouteGroupBuilder api, Store store)
        {
            api.MapGet("ClassWorks/GetClassSessions", (int classId, bool returnUnvalidated) =>
                store.Sessions.Where(s => s.ClassId == classId && (returnUnvalidated || s.ValidatedById != 0)).OrderBy(s => s.SessionNo).ToList());
            api.MapGet("ClassWorks/CreateClassSession", (int classId) =>
            {
                var sessions = store.Sessions.Where(s => s.ClassId == classId).ToList();
                if (sessions.Any(s => s.SessionDate > DateTime.Now.AddHours(-1)))
                    return Results.BadRequest();
                var session = new Session
                {
                    ClassSessionId = store.Sessions.Select(s => s.ClassSessionId).DefaultIfEmpty(0).Max() + 1,
                    ClassId = classId,
                    SessionDate = DateTime.Now,
                    SessionNo = (byte)(sessions.Select(s => (int)s.SessionNo).DefaultIfEmpty(0).Max() + 1)
                };
                store.Sessions.Add(session);
                Changed($"session {session.ClassSessionId} ({session.SessionNo}) of class {classId}");
                return Results.Ok(session);
            });
            api.MapGet("ClassWorks/GetClassSessionToValidate", (int classId) =>
            {
                var newest = store.Sessions.Where(s => s.ClassId == classId).OrderByDescending(s => s.SessionDate).FirstOrDefault();
                return newest == null || newest.SessionDate < DateTime.Now.AddHours(-24) ? Results.NotFound() : Results.Ok(newest);
            });
            api.MapGet("ClassWorks/GetClassWorks", (int sessionId) =>
            {
                var session = store.Sessions.Single(s => s.ClassSessionId == sessionId);
                return store.ClassRegisters(session.ClassId).Select(r =>
                {
                    var student = store.Student(r.StudentId);
                    var stored = store.ClassWorks.SingleOrDefault(w => w.ClassSessionId == sessionId && w.RegisterId == r.RegisterId);
                    return new ClassWork
                    {
                        ClassSessionId = sessionId, RegisterId = r.RegisterId, StudentId = student.StudentId, StudentCode = student.StudentCode,
                        StudentName = student.StudentName, AbsentStatus = stored?.AbsentStatus ?? 0, WorkStatus = stored?.WorkStatus ?? 0, Note = stored?.Note ?? ""
                    };
                }).ToList();
            });
            api.MapPost("ClassWorks/SetClassWorks", (int sessionId, List<ClassWork> works) =>
            {
                store.ClassWorks.RemoveAll(w => w.ClassSessionId == sessionId);
                foreach (var work in works)
                {
                    work.ClassSessionId = sessionId;
                    store.ClassWorks.Add(work);
                }
                Changed($"class works of session {sessionId}: {works.Count} rows");
                return Results.Ok();
            });
        }

        static void MapGrades(RouteGroupBuilder api, Store store)
        {
            api.MapGet("Grades/GetClassGradesListAsync", (int classId) =>
            {
                var info = store.Classes.Single(c => c.ClassID == classId);
                return store.ClassRegisters(classId).Select(r =>
                {
                    var student = store.Student(r.StudentId);
                    return new StudentGrades
                    {
                        StudentId = student.StudentId, StudentCode = student.StudentCode, StudentName = student.StudentName,
                        GradesList = store.MainActions.Where(a => a.ClassTypeID == info.ClassTypeID).Select(a => new Grade
                        {
                            RegisterId = r.RegisterId, ActionId = a.ActionId, ActionName = a.ActionName, MaxScore = a.MaxScore,
                            Score = store.Grades.SingleOrDefault(g => g.RegisterId == r.RegisterId && g.ActionId == a.ActionId)?.Score ?? 0
                        }).ToList()
                    };
                }).ToList();
            });
            api.MapPost("Grades/SetClassGradesAsync", (List<StudentGrades> grades) =>
            {
                foreach (var grade in grades.SelectMany(g => g.GradesList))
                {
                    store.Grades.RemoveAll(g => g.RegisterId == grade.RegisterId && g.ActionId == grade.ActionId);
                    store.Grades.Add(grade);
                }
                Changed($"main grades of {grades.Count} students");
                return Results.Ok();
            });
            api.MapGet("Grades/GetSundryScoreTypes", () => store.SundryScoreTypes);
            api.MapGet("Grades/GetClassSundryGradesListAsync", (int classId, byte sundryTypeId, short maxScore) =>
                store.ClassRegisters(classId).Select(r =>
                {
                    var student = store.Student(r.StudentId);
                    return new StudentSundryGrade
                    {
                        StudentId = student.StudentId, StudentCode = student.StudentCode, StudentName = student.StudentName,
                        Grade = new Grade
                        {
                            RegisterId = r.RegisterId, ActionId = sundryTypeId, ActionName = store.SundryScoreTypes.Single(t => t.key == sundryTypeId).value,
                            MaxScore = maxScore, Score = store.SundryGrades.SingleOrDefault(g => g.RegisterId == r.RegisterId && g.ActionId == sundryTypeId)?.Score ?? 0
                        }
                    };
                }).ToList());
            api.MapPost("Grades/SetClassSundryGradesAsync", (List<StudentSundryGrade> grades) =>
            {
                foreach (var grade in grades.Select(g => g.Grade))
                {
                    store.SundryGrades.RemoveAll(g => g.RegisterId == grade.RegisterId && g.ActionId == grade.ActionId);
                    store.SundryGrades.Add(grade);
                }
                Changed($"sundry grades of {grades.Count} students");
                return Results.Ok();
            });
            api.MapGet("Grades/GetGradesAsync", (int studentId, int classId, string type) =>
            {
                var register = store.ClassRegisters(classId).Single(r => r.StudentId == studentId);
                if (type == "Main")
                    return store.Grades.Where(g => g.RegisterId == register.RegisterId).Join(store.MainActions, g => g.ActionId, a => a.ActionId,
                        (g, a) => new Grade { RegisterId = g.RegisterId, ActionId = a.ActionId, ActionName = a.ActionName, MaxScore = a.MaxScore, Score = g.Score }).ToList();
                return store.SundryGrades.Where(g => g.RegisterId == register.RegisterId).Join(store.SundryScoreTypes, g => (int)g.ActionId, t => t.key,
                    (g, t) => new Grade { RegisterId = g.RegisterId, ActionId = g.ActionId, ActionName = t.value, MaxScore = g.MaxScore, Score = g.Score }).ToList();
            });
        }

        static void MapMail(WebApplication app, RouteGroupBuilder api, Store store)
        {
            api.MapPost("MailBox/SendTeaMail", (MailMessage message) =>
            {
                var mail = new Mail
                {
                    MailMessageId = store.Mails.Select(m => m.MailMessageId).DefaultIfEmpty(0).Max() + 1,
                    ClassId = message.ClassId, TeacherId = message.SenderId, StudentId = message.ReceiverId, FromTeacher = true,
                    Subject = message.Subject, Body = message.Body, FileName = message.DataBytes == null ? "" : message.FileName, CreatedOn = DateTime.Now
                };
                if (message.DataBytes != null)
                    store.Files[mail.MailMessageId] = message.DataBytes;
                store.Mails.Add(mail);
                Changed($"mail {mail.MailMessageId} to {(mail.StudentId == 0 ? "class " + mail.ClassId : "student " + mail.StudentId)}: {mail.Subject} {store.FileUrl(mail)}");
                return Results.Ok();
            });
            api.MapGet("MailBox/GetTeaSentMails", (int teacherId, int classId) =>
                store.Mails.Where(m => m.FromTeacher && m.TeacherId == teacherId && m.ClassId == classId).OrderByDescending(m => m.CreatedOn)
                    .Select(m => View(store, m, m.StudentId == 0 ? "همه دانشجویان کلاس" : store.Student(m.StudentId).StudentName)).ToList());
            api.MapGet("MailBox/GetTeaReceivedMails", (int teacherId, int classId) =>
            {
                var mails = store.Mails.Where(m => !m.FromTeacher && m.TeacherId == teacherId && m.ClassId == classId).OrderByDescending(m => m.CreatedOn).ToList();
                var views = mails.Select(m => View(store, m, store.Student(m.StudentId).StudentName)).ToList();
                foreach (var mail in mails.Where(m => m.Status == 0))
                {
                    mail.Status = 1;
                    Changed($"mail {mail.MailMessageId} read");
                }
                return views;
            });
            api.MapDelete("MailBox/DeleteTeaMailMassage", (int massageId) =>
            {
                if (store.Mails.RemoveAll(m => m.MailMessageId == massageId) == 0)
                    return Results.NotFound();
                store.Files.Remove(massageId);
                Changed($"mail {massageId} deleted");
                return Results.Ok();
            });
            app.MapGet("EvvomexFtpRoot/Mails/{id}/{name}", (int id, string name) =>
            {
                lock (store)
                    return store.Files.TryGetValue(id, out var bytes) && store.Mails.Any(m => m.MailMessageId == id && m.FileName == name)
                        ? Results.File(bytes, "application/octet-stream", name)
                        : Results.NotFound();
            });
        }

        static object View(Store store, Mail mail, string name) => new
        {
            mail.MailMessageId, mail.CreatedOn, CreatedOnSh = Store.Shamsi(mail.CreatedOn), FileUrl = store.FileUrl(mail), mail.FileName,
            SenderName = name, mail.Subject, mail.Body, mail.Status
        };
    }
}
