/*
 * Shows one class session's student records, loads them from the API after the page opens, checks
 * them on submit, sends them back and then leaves the page. The constructor fills _ClassWorks and
 * enables the submit button only once that list exists, so the click handler always works on a
 * loaded list. The click handler reads _ClassId to find the class's type and department, which
 * decide how strict the checks are.
 */
using GallaTra.Codes;
using GallaTra.Models;
using GallaTra.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetClassWorksDetailPage : ContentPage
    {
        /// <summary>
        /// Filled by the load in the constructor and edited in place through the list binding; the
        /// submit handler checks and sends this same list.
        /// </summary>
        List<StudentClassWorksViewModel> _ClassWorks;
        int _ClassId;
        int _SessionId;

        public SetClassWorksDetailPage(ClassSessionViewModel session)
        {
            InitializeComponent();
            _ClassId = session.ClassId;
            _SessionId = session.ClassSessionId;

            // The title is the session's weekday followed by its date, both converted to the
            // Shamsi calendar by PublicTools.
            string title = PublicTools.ShamsiDayOfWeek(session.SessionDate.DayOfWeek);
            title += "  " + PublicTools.MiladiToShamsiTime(session.SessionDate);
            Title = title;

            // The class works load after the page opens; the list is bound and the submit button
            // turned on only after the call returns them.
            btnSetClassWorks.IsEnabled = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    _ClassWorks = await ApiServices.GetClassWorksAsync(session.ClassSessionId);
                    lstAbsents.ItemsSource = _ClassWorks;
                    // A null result or a thrown call leaves the button off, so submitting never
                    // runs with a null list.
                    btnSetClassWorks.IsEnabled = _ClassWorks != null;
                }
                catch (Exception ex)
                {
                    await DisplayAlert("خطا", ex.Message, "تایید");
                }
            });
        }

        private async void btnSetClassWorks_Clicked(object sender, EventArgs e)
        {
            // Single throws unless exactly one of the teacher's classes has this id.
            var classInfo = App._teacherClasses.Single(tc => tc.ClassID == _ClassId);
            var classTypeId = classInfo.ClassTypeID;
            var departmentId = classInfo.DepartmentID;
            // Stops at the first student that fails a check, showing one alert and sending
            // nothing.
            foreach (var item in _ClassWorks)
            {
                if (item.AbsentStatus == (byte)PublicEnums.AbsentStatus.Unknown)
                {
                    DisplayAlert("خطا", "لطفا وضعیت حضور غیاب همه را مشخص کنید", "تایید");
                    return;
                }
                if (item.AbsentStatus == (byte)PublicEnums.AbsentStatus.Present)
                {
                    // For class types 39 or 40, or department 5, a present student also needs a
                    // known work status and a non-blank note; a known status with a note of only
                    // spaces still blocks the submit.
                    if (classTypeId == 39 || classTypeId == 40 || departmentId == 5)
                    {
                        if (item.WorkStatus == (byte)PublicEnums.WorkStatus.Unknown || string.IsNullOrWhiteSpace(item.Note))
                        {
                            DisplayAlert("خطا", "لطفا همه موارد را برای دانشجویان حاضر پر کنید", "تایید");
                            return;
                        }
                    }
                }
            }

            // The button is off until the server call finishes, and a call that throws counts as
            // failed.
            if (await PublicTools.CallServerAsync(btnSetClassWorks, () => ApiServices.SetClassWorksAsync(_SessionId, _ClassWorks)))
            {
                DisplayAlert("ثبت فعالیت ها", "غیبت ها و فعالیتها با موفقیت ثبت شدند", "تایید");
            }
            else
            {
                DisplayAlert("خطا", "متاسفانه در هنگام ثبت خطایی رخ داده است", "تایید");
                return;
            }

            // Pops this page only after a successful submit, so a failed one can be sent again;
            // Android pops a second page as well.
            Navigation.PopAsync();
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                Navigation.PopAsync();
            }
        }
    }
}
