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
        List<StudentClassWorksViewModel> _ClassWorks;
        public ShowClassWorksDetailPage(ClassSessionViewModel session)
        {
            InitializeComponent();

            // Title is the Persian weekday, two spaces, then the Shamsi date.
            string xxx = PublicTools.ShamsiDayOfWeek(session.SessionDate.DayOfWeek);
            xxx += "  " + PublicTools.MiladiToShamsiTime(session.SessionDate);
            Title = xxx;

            var res = Task.Run(async () => { return await ApiServices.GetClassWorksAsync(session.ClassSessionId); });
            // Blocks the UI thread in the constructor until the server answers; Task.Run keeps the
            // awaited call off this thread's context. A failed call throws AggregateException
            // here, so the page isn't built.
            _ClassWorks = res.Result;
            lstAbsents.ItemsSource = _ClassWorks;
        }
    }
}
