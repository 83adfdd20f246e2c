/*
 * Displays the class works of one session: the page title joins the session's weekday and
 * converted date, then the list is filled from the API in a callback queued on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GallaTra.Models;
using GallaTra.Services;
using Xamarin.Essentials;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowClassWorksDetailPage : ContentPage
    {
        /// <summary>
        /// Stays null until the API call returns, and stays null if that call fails.
        /// </summary>
        List<StudentClassWorksViewModel> _ClassWorks;
        public ShowClassWorksDetailPage(ClassSessionViewModel session)
        {
            InitializeComponent();

            string title = PublicTools.ShamsiDayOfWeek(session.SessionDate.DayOfWeek);
            title += "  " + PublicTools.MiladiToShamsiTime(session.SessionDate);
            Title = title;

            // The class works load after the page opens, and a failed call shows an alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    _ClassWorks = await ApiServices.GetClassWorksAsync(session.ClassSessionId);
                    lstAbsents.ItemsSource = _ClassWorks;
                }
                catch (Exception ex)
                {
                    // Only the exception message is shown, and the list is not given items.
                    await DisplayAlert("خطا", ex.Message, "تایید");
                }
            });
        }
    }
}
