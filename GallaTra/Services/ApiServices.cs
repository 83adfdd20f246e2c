/*
 * Wraps a teacher-side web API as static async methods, so callers never touch HTTP directly. Most
 * methods send one request through the shared App._webClient to a relative "api/..." path, with
 * query values built into the string, and read the body with ReadAsAsync into the requested model
 * type. On a non-success status, read methods return null (the message count returns 0) and write
 * methods return false. Several methods read App._CurrentUser.UserId, so a current user must be
 * set before they run. Nothing here catches exceptions, so errors thrown by a request or by
 * reading its body reach the caller, and no instance state is kept.
 */
using GallaTra.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace GallaTra.Services
{
    /// <summary>
    /// Every member is static and the class holds no fields, so any instance carries nothing and
    /// calls need no shared setup beyond App._webClient.
    /// </summary>
    public class ApiServices
    {
        /// <summary>
        /// Does no work, since the class has no instance state to set up.
        /// </summary>
        public ApiServices()
        {

        }

        /// <summary>
        /// Writes "title: message" through Debug.WriteLine; for example ("Login", "ok") prints
        /// "Login: ok". Debug output is only emitted in builds where the DEBUG symbol is defined.
        /// </summary>
        public static void AddDebugMsg(string title, string message)
        {
            System.Diagnostics.Debug.WriteLine(title + ": " + message);
        }

        #region Public
        /// <summary>
        /// Returns a nullable DateTime so that a failed call (null) can be told apart from a real
        /// server time; on success the body is deserialized directly as a DateTime.
        /// </summary>
        public static async Task<DateTime?> GetServerCurrentDateTime()
        {
            HttpResponseMessage response = await App._webClient.GetAsync("api/Public/GetCurrentDateTime");
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<DateTime>();
            }
            else
                return null;
        }
        #endregion

        #region AccountController

        /// <summary>
        /// Logs in by sending the user name, the hashed password and the app version as query
        /// values. The raw password is never placed in the URL; only the result of
        /// PublicTools.HashPassword is. UserType is fixed at 2 for every call. Returns null when
        /// the status is not successful.
        /// </summary>
        public static async Task<UserDataViewModel> LoginByVerAsync(string userName, string password, string AppVer)
        {
            // Each string is passed through Uri.EscapeDataString, and null becomes an empty string
            // first, so a null argument sends an empty value instead of throwing; for example a
            // user name "a b" is sent as "a%20b". ConfigureAwait(false) means the rest of this
            // method may run off the caller's context, and the code after it touches no UI.
            HttpResponseMessage response = await App._webClient.GetAsync("api/Account/GetLoginInfoByVer?UserName=" + Uri.EscapeDataString(userName ?? string.Empty) +
                "&Password=" + Uri.EscapeDataString(PublicTools.HashPassword(password) ?? string.Empty) +
                "&UserType=2" +
                "&AppVer=" + Uri.EscapeDataString(AppVer ?? string.Empty)).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                UserDataViewModel userData = await response.Content.ReadAsAsync<UserDataViewModel>();
                // Turns an app-relative picture path into an absolute URL; for example
                // "~/pics/1.jpg" becomes App._BaseApiUrl + the fixed folder + "/pics/1.jpg".
                // Replace rewrites every "~/" in the string, and a null PicUrl stays null because
                // of the ?. operator.
                if (userData != null)
                    userData.PicUrl = userData.PicUrl?.Replace("~/", App._BaseApiUrl + "EvvomexFtpRoot/");
                return userData;
            }
            return null;
        }


        /// <summary>
        /// The byte UserType is written into the query as a decimal number, and AppVer is escaped,
        /// with null treated as empty. Unlike the login call, this method leaves PicUrl on the
        /// result unchanged.
        /// </summary>
        public static async Task<UserDataViewModel> ValidateAppVersionAsync(byte UserType, string AppVer)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Public/ValidateAppVersion?UserType={UserType}&AppVer={Uri.EscapeDataString(AppVer ?? string.Empty)}").ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<UserDataViewModel>();
            }
            return null;
        }


        #endregion

        #region ClassController
        /// <summary>
        /// Reads App._CurrentUser.UserId while building the URL, so a null current user throws
        /// before any request is sent.
        /// </summary>
        public static async Task<List<ListView_ClassInfo>> TeacherClassesAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Classes/GetTeacherClassesAsync?TeacherId={App._CurrentUser.UserId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<ListView_ClassInfo>>();
            }
            return null;
        }

        /// <summary>
        /// Same kind of query as TeacherClassesAsync but against a different endpoint. The result
        /// is an ObservableCollection, which raises change notifications for bound views.
        /// ConfigureAwait(false) means the deserialization continues off the caller's context.
        /// </summary>
        public static async Task<ObservableCollection<ClassInfoViewModel>> TeacherClassesAsync2()
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Classes/GetTeacherClassesAsync2?TeacherId={App._CurrentUser.UserId}").ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<ObservableCollection<ClassInfoViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Returns a single class record for ClassId, or null on a non-success status.
        /// </summary>
        public static async Task<ListView_ClassInfo> GetClassInfoAsync(int ClassId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Classes/GetClassInfoAsync?ClassId={ClassId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<ListView_ClassInfo>();
            }
            return null;
        }

        /// <summary>
        /// Returns the class roster as a list of StudentSimpleInfoViewModel, or null on a
        /// non-success status.
        /// </summary>
        public static async Task<List<StudentSimpleInfoViewModel>> GetClassStudentsAsync(int ClassId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Classes/GetClassStudentsAsync?ClassId={ClassId}");
            if (response.IsSuccessStatusCode)
                return await response.Content.ReadAsAsync<List<StudentSimpleInfoViewModel>>();
            return null;
        }

        #endregion

        #region GradesController

        /// <summary>
        /// Shares its endpoint with SundryGradesAsync; only the Type value differs ("Main" here),
        /// so both methods return the same model shape for different grade sets.
        /// </summary>
        public static async Task<List<GradesViewModel>> MainGradesAsync(int ClassId, int StudentId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Grades/GetGradesAsync?StudentId={StudentId}&ClassId={ClassId}&Type=Main");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<GradesViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Same request as MainGradesAsync except Type=Sundry.
        /// </summary>
        public static async Task<List<GradesViewModel>> SundryGradesAsync(int ClassId, int StudentId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Grades/GetGradesAsync?StudentId={StudentId}&ClassId={ClassId}&Type=Sundry");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<GradesViewModel>>();
            }
            return null;
        }

        #endregion

        #region NewsController

        /// <summary>
        /// Fetches the news items for one category id; a non-success status gives null, not an
        /// empty list.
        /// </summary>
        public static async Task<List<SimpleEvvomexNew>> GetCategoryNews(int CategoryId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/News/GetCategoryNews?CategoryId={CategoryId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleEvvomexNew>>();
            }
            return null;
        }

        #endregion

        #region BranchesController

        /// <summary>
        /// Takes no arguments and returns the full branch list from the server, or null on a
        /// non-success status.
        /// </summary>
        public static async Task<List<BranchesViewModel>> GetBranchesInfoAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync("api/Branches/GetBranches");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<BranchesViewModel>>();
            }
            return null;
        }
        #endregion

        #region DiscontentsController
        /// <summary>
        /// Posts the Discontent object as a JSON body. The result is true only for a success
        /// status; the response body is never read.
        /// </summary>
        public static async Task<bool> PostDiscontent(Discontent dsc)
        {
            var uri = "api/Discontents/PostDiscontent";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, dsc);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region AppMessages
        /// <summary>
        /// Always sends UserType=teacher together with the current user's id, so App._CurrentUser
        /// must be set first.
        /// </summary>
        public static async Task<List<AppMessageViewModel>> GetAppMessagesAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/AppMessages/GetUserAppMessages?UserType=teacher&UserId={App._CurrentUser.UserId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<AppMessageViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Asks for the count of messages relative to latestMessageId. Failure returns 0, so
        /// callers cannot tell a failed call from "no messages"; polling code that only reacts to a
        /// positive count simply skips that round.
        /// </summary>
        public static async Task<int> GetAppMessagesCountAsync(int latestMessageId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/AppMessages/GetUserAppMessagesCount?UserType=teacher&UserId={App._CurrentUser.UserId}&latestAppMessageId={latestMessageId}").ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<int>();
            }
            return 0;
        }
        #endregion

        #region RegisterController

        /// <summary>
        /// Each of the Register lookups below returns id/label pairs as SimpleKeyValue for filling
        /// pickers, or null on a non-success status.
        /// </summary>
        public static async Task<List<SimpleKeyValue>> GetBranchesSimpleInfoAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync("api/Register/GetBranchesSimpleInfo");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }
        public static async Task<List<SimpleKeyValue>> GetTermsSimpleInfoAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync("api/Register/GetTermsSimpleInfo");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }

        /// <summary>
        /// count is sent as-is, so the server decides how a zero or negative value is handled.
        /// </summary>
        public static async Task<List<SimpleKeyValue>> GetLatestTerms(int count)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Register/GetLatestTerms?count={count}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }

        public static async Task<List<SimpleKeyValue>> GetDepartmentsSimpleInfoAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync("api/Register/GetDepartmentsSimpleInfo");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }

        /// <summary>
        /// Builds the list locally with no request. Keys 0 to 3 pair with fixed display labels, and
        /// a new list is created on each call, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        public static List<SimpleKeyValue> GetPeriodTypesSimpleInfo()
        {
            return new List<SimpleKeyValue>()
                    {
                        new SimpleKeyValue() { key = 0, value = "همه"},
                        new SimpleKeyValue() { key = 1, value = "فشرده نیمه 1"},
                        new SimpleKeyValue() { key = 2, value = "فشرده نیمه 2"},
                        new SimpleKeyValue() { key = 3, value = "سایر انواع"},
                    };
        }

        /// <summary>
        /// Every filter is passed through as an integer query value unchanged, so any special
        /// meaning of a value such as 0 is decided by the server; for example BranchId=3 is sent as
        /// "&amp;BranchId=3".
        /// </summary>
        public static async Task<List<SimpleKeyValue>> GetClassNoSimpleInfoConAsync(int BoysGirls, int IsOnline, int BranchId, int TermId, int DepartmentId, int ClassPeriodTypeId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Register/GetClassNoSimpleInfoCon?BoysGirls={BoysGirls}&IsOnline={IsOnline}&BranchId={BranchId}&TermId={TermId}&DepartmentId={DepartmentId}&ClassPeriodTypeId={ClassPeriodTypeId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }

        /// <summary>
        /// Takes the same filters as GetClassNoSimpleInfoConAsync plus ClassNoId, and returns full
        /// class records instead of key/value pairs.
        /// </summary>
        public static async Task<List<ListView_ClassInfo>> GetClassInfoConAsync(int BoysGirls, int IsOnline, int BranchId, int TermId, int DepartmentId, int ClassPeriodTypeId, int ClassNoId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Register/GetViewClassInfoCon?BoysGirls={BoysGirls}&IsOnline={IsOnline}&BranchId={BranchId}&TermId={TermId}&DepartmentId={DepartmentId}&ClassPeriodTypeId={ClassPeriodTypeId}&ClassNoId={ClassNoId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<ListView_ClassInfo>>();
            }
            return null;
        }

        /// <summary>
        /// Narrows class codes by BoysGirls, term and teacher; the teacher id comes from the
        /// argument, not from App._CurrentUser.
        /// </summary>
        public static async Task<List<SimpleKeyValue>> GetClassCodesConAsync(int BoysGirls, int TermId, int TeacherId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Register/GetClassCodesConAsync?BoysGirls={BoysGirls}&TermId={TermId}&TeacherId={TeacherId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }



        #endregion

        #region AbsentsController

        /// <summary>
        /// Although it sits in the absents group, this method calls the Classes endpoint and
        /// returns the reply as a plain list of integers.
        /// </summary>
        public static async Task<List<int>> GetClassCapacityAsync(int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Classes/GetClassCapacity?ClassId={classId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<int>>();
            }
            return null;
        }

        /// <summary>
        /// selectedDate is escaped before it goes into the query, so separators such as "/" are
        /// sent encoded; for example "a/b" becomes "a%2Fb". A null value sends an empty date.
        /// </summary>
        public static async Task<List<ClassAbsentViewModel>> GetClassAbsentsAsync(int classId, string selectedDate)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Absents/GetClassAbsentsAsync?ClassId={classId}&selectedDate={Uri.EscapeDataString(selectedDate ?? string.Empty)}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<ClassAbsentViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Posts the whole absence list as JSON in a single request and reports only whether the
        /// status was successful.
        /// </summary>
        public static async Task<bool> SetClassAbsentsAsync(List<ClassAbsentViewModel> abs)
        {
            var uri = $"api/Absents/SetClassAbsentsAsync";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, abs);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ClassWorksController

        /// <summary>
        /// Always asks for unvalidated sessions as well, by sending returnUnvalidated=true.
        /// </summary>
        public static async Task<List<ClassSessionViewModel>> GetClassSessionsAsync(int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/ClassWorks/GetClassSessions?ClassId={classId}&returnUnvalidated=true");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<ClassSessionViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Creating a session uses a GET request; on success the server's new session is returned,
        /// otherwise null.
        /// </summary>
        public static async Task<ClassSessionViewModel> CreateClassSessionAsync(int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/ClassWorks/CreateClassSession?ClassId={classId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<ClassSessionViewModel>();
            }
            return null;
        }

        /// <summary>
        /// Loads the per-student work records for one session; the result can be edited and sent
        /// back through SetClassWorksAsync.
        /// </summary>
        public static async Task<List<StudentClassWorksViewModel>> GetClassWorksAsync(int sessionId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/ClassWorks/GetClassWorks?sessionId={sessionId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<StudentClassWorksViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// The session id goes in the query string while the work list goes in the JSON body, so
        /// both must refer to the same session.
        /// </summary>
        public static async Task<bool> SetClassWorksAsync(int sessionId, List<StudentClassWorksViewModel> classWorks)
        {
            var uri = $"api/ClassWorks/SetClassWorks?sessionId={sessionId}";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, classWorks);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region GradesController

        /// <summary>
        /// Supplies the sundry score types whose keys can be passed as sundryTypeId to
        /// GetClassSundryGradesListAsync.
        /// </summary>
        public static async Task<List<SimpleKeyValue>> GetSundryScoreTypesAsync()
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Grades/GetSundryScoreTypes");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<SimpleKeyValue>>();
            }
            return null;
        }

        /// <summary>
        /// Returns the main grade rows for every student in the class; the rows can be edited and
        /// posted back with SetClassGradesAsync.
        /// </summary>
        public static async Task<List<StudentGradesViewModel>> GetClassGradesListAsync(int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Grades/GetClassGradesListAsync?ClassId={classId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<StudentGradesViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Posts all grade rows in one JSON request; true means only that the server returned a
        /// success status.
        /// </summary>
        public static async Task<bool> SetClassGradesAsync(List<StudentGradesViewModel> grades)
        {
            var uri = $"api/Grades/SetClassGradesAsync";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, grades);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends sundryTypeId and MaxScore with the class id, so the rows returned are for that one
        /// score type and limit.
        /// </summary>
        public static async Task<List<StudentSundryGradesViewModel>> GetClassSundryGradesListAsync(int classId, byte sundryTypeId, short MaxScore)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Grades/GetClassSundryGradesListAsync?ClassId={classId}&sundryTypeId={sundryTypeId}&MaxScore={MaxScore}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<StudentSundryGradesViewModel>>();
            }
            return null;
        }

        /// <summary>
        /// Posts the sundry grade rows as JSON and reports only whether the status was successful.
        /// </summary>
        public static async Task<bool> SetClassSundryGradesAsync(List<StudentSundryGradesViewModel> grades)
        {
            var uri = $"api/Grades/SetClassSundryGradesAsync";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, grades);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Chat
        /// <summary>
        /// latestChatId is a long cursor sent to the server, letting a caller ask for messages
        /// relative to the last one it holds instead of reloading the whole chat.
        /// </summary>
        public static async Task<List<Chat>> GetChatMsgs(int classId, long latestChatId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/Chat/GetChatMsgs?classId={classId}&latestChatId={latestChatId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<Chat>>();
            }
            return null;
        }

        /// <summary>
        /// Posts a single Chat object as JSON; the result does not carry back any id assigned by
        /// the server.
        /// </summary>
        public static async Task<bool> SetChatMsg(Chat newMsg)
        {
            var uri = $"api/Chat/SetChatMsg";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, newMsg);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region MailBoxController
        /// <summary>
        /// Uses ConfigureAwait(false), so the status check runs off the caller's context; it
        /// touches no UI, so this is harmless here.
        /// </summary>
        public static async Task<bool> SendTeaMail(MailMessage msg)
        {
            var uri = $"api/MailBox/SendTeaMail";
            HttpResponseMessage response = await App._webClient.PostAsJsonAsync(uri, msg).ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both mailbox reads filter by teacher and class ids given as arguments, not by
        /// App._CurrentUser.
        /// </summary>
        public static async Task<List<MailMessageViewModel>> GetTeaSentMails(int teacherId, int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/MailBox/GetTeaSentMails?teacherId={teacherId}&classId={classId}").ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<MailMessageViewModel>>();
            }
            return null;
        }
        /// <summary>
        /// Mirrors GetTeaSentMails against the received-mail endpoint and returns the same model
        /// type.
        /// </summary>
        public static async Task<List<MailMessageViewModel>> GetTeaReceivedMails(int teacherId, int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/MailBox/GetTeaReceivedMails?teacherId={teacherId}&classId={classId}").ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<List<MailMessageViewModel>>();
            }
            return null;
        }
        /// <summary>
        /// Sends an HTTP DELETE with the id in the query under the name massageId, which is the
        /// name the endpoint path here uses; true means a success status.
        /// </summary>
        public static async Task<bool> DeleteTeaMailMessage(int messageId)
        {
            var uri = $"api/MailBox/DeleteTeaMailMassage?massageId={messageId}";
            HttpResponseMessage response = await App._webClient.DeleteAsync(uri);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ValidationController
        /// <summary>
        /// Calls the ClassWorks endpoint to get a single session to validate for the class, or null
        /// on a non-success status.
        /// </summary>
        public static async Task<ClassSessionViewModel> GetClassSessionToValidate(int classId)
        {
            HttpResponseMessage response = await App._webClient.GetAsync($"api/ClassWorks/GetClassSessionToValidate?ClassId={classId}");

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsAsync<ClassSessionViewModel>();
            }
            return null;
        }
        #endregion
    }
}
