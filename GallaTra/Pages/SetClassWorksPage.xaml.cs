/*
 * Lists a teacher's class sessions twice: all of them, and those recent enough to edit.
 * OnAppearing rebuilds both collections from the server each time the page shows, and it uses the
 * server's time for the cutoff. The create button adds the new session to both lists. The edit and
 * view buttons find a session by the id in the button's CommandParameter and open a detail page.
 * The handlers use the collections built in OnAppearing.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetClassWorksPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and passed to every server call on this page.
        /// </summary>
        int _ClassId;
        DateTime _CurrentDate;
        ObservableCollection<ClassSessionViewModel> _ClassSessions;
        /// <summary>
        /// Holds the same session objects as _ClassSessions, limited to those inside the editing
        /// window.
        /// </summary>
        ObservableCollection<ClassSessionViewModel> _EditableClassSessions;

        public SetClassWorksPage(int classId)
        {
            InitializeComponent();
            _ClassId = classId;
            // Single throws unless App._teacherClasses holds exactly one class with this id.
            var currentClass = App._teacherClasses.Single(cls => cls.ClassID == classId);
            Title = "کلاس " + currentClass.ClassCode;
        }

        /// <summary>
        /// Runs on every appearance, so both lists are replaced with fresh collections each time,
        /// for example after returning from a detail page.
        /// </summary>
        protected override async void OnAppearing()
        {

            base.OnAppearing();
            DateTime? serverDate = await ApiServices.GetServerCurrentDateTime();
            // The device's clock stands in when the server returned no date.
            _CurrentDate = serverDate ?? DateTime.Now;

            _ClassSessions = new ObservableCollection<ClassSessionViewModel>();
            var sessions = await ApiServices.GetClassSessionsAsync(_ClassId);
            foreach (var session in sessions)
            {
                _ClassSessions.Add(session);
            }
            lstViewWorks.ItemsSource = _ClassSessions;

            _EditableClassSessions = new ObservableCollection<ClassSessionViewModel>();
            // Sessions dated within the last 24 hours of server time count as editable; the server
            // clock is used while it answers. Example: server now 10:00 keeps sessions from 10:00
            // the previous day onward.
            var editableSessions = sessions.Where(sess => sess.SessionDate >= _CurrentDate.AddHours(-24)).ToList();

            foreach (var session in editableSessions)
            {
                _EditableClassSessions.Add(session);
            }
            lstEditWorks.ItemsSource = _EditableClassSessions;

            // An empty edit list is hidden. Otherwise it gets 100 units per row, so three editable
            // sessions give a height of 300.
            if (_EditableClassSessions.Count == 0)
                lstEditWorks.IsVisible = false;
            else
                lstEditWorks.HeightRequest = _EditableClassSessions.Count * 100;
        }

        private async void BtnCreateSession_Clicked(object sender, EventArgs e)
        {
            // The button is off until the server call finishes, and a call that throws counts as
            // not created. A new session is added to both lists because it is always inside the
            // editable window.
            var newSession = await PublicTools.CallServerAsync(btnCreateSession, () => ApiServices.CreateClassSessionAsync(_ClassId));
            if (newSession != null)
            {
                // The alert is not awaited, so the lists update while it is still showing.
                DisplayAlert("جلسه جدید", "جلسه جدید برای کلاس ایجاد شد", "تایید");
                _ClassSessions.Add(newSession);
                _EditableClassSessions.Add(newSession);
                lstEditWorks.IsVisible = true;
                lstEditWorks.HeightRequest = _EditableClassSessions.Count * 100;
            }
                
            else
                DisplayAlert("خطا", "جلسه جدید ایجاد نشد", "تایید");
        }

        private async void BtnEditClassworks_Clicked(object sender, EventArgs e)
        {
            // Each row's button carries its session id in CommandParameter, which is converted
            // here to match ClassSessionId.
            int sessionId = Convert.ToInt32((sender as Button).CommandParameter);
            var selectedSession = _ClassSessions.Single(sess => sess.ClassSessionId == sessionId);

            // A ValidatedById of 0 means the attendance is not yet validated, so the server is
            // asked again before editing is allowed.
            if (selectedSession.ValidatedById == 0)
            {
                // The lookup is made by class id, and a null answer means the time for validation
                // has passed.
                var validatedSession = await ApiServices.GetClassSessionToValidate(_ClassId);
                if (validatedSession == null)
                {
                    await DisplayAlert("حضور دانشجو", "به دلیل گذشت زمان حضور دانشجو در این جلسه قابل تایید نیست", "تایید");
                    return;
                }
                if (validatedSession.ValidatedById == 0)
                { // Session is Non-Valid
                    await DisplayAlert("حضور دانشجو", "حضور دانشجو در این جلسه تایید نشده است", "تایید");
                    return;
                }
                else // Session is Valid
                {
                    // Only _ClassSessions gets the validated object. _EditableClassSessions keeps
                    // the object it already held.
                    _ClassSessions[_ClassSessions.IndexOf(selectedSession)] = validatedSession;
                }
            } 

            await Navigation.PushAsync(new SetClassWorksDetailPage(selectedSession), true);
        }

        /// <summary>
        /// Viewing skips the validation check, and the page push is not awaited.
        /// </summary>
        private void  BtnViewClassworks_Clicked(object sender, EventArgs e)
        {
            int sessionId = Convert.ToInt32((sender as Button).CommandParameter);
            var selectedSession = _ClassSessions.Single(sess => sess.ClassSessionId == sessionId);
            Navigation.PushAsync(new ShowClassWorksDetailPage(selectedSession), true);
        }

    }
}
