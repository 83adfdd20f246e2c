/*
 * Lets a user enter one named sundry score per student of a class and submit them. The constructor
 * loads the grade rows from ApiServices and binds that same list to lstGrades, so the OK handler
 * checks and sends the rows the view shows. Submission goes ahead only if no score exceeds its
 * row's maximum, and success pops the page.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetSundryGradesPage : ContentPage
    {
        private List<StudentSundryGradesViewModel> _StudentsGradesList;
        public SetSundryGradesPage(int classId, int sundryScoreType, int maxScore, string sundryScoreName)
        {
            InitializeComponent();
            // Blocks the constructor until the server answers; the int arguments are narrowed to
            // byte and short for the call.
            _StudentsGradesList = Task.Run(async () => await ApiServices.GetClassSundryGradesListAsync(classId, (byte)sundryScoreType, (short)maxScore)).Result;
            lstGrades.ItemsSource = _StudentsGradesList;
            lblSundryGradeInfo.Text = sundryScoreName;
        }

        private bool CheckEnteredGrades()
        {
            foreach (var item in _StudentsGradesList)
            {
                // Only the upper bound is checked; the first row over its maximum shows one alert
                // and ends the scan, and an empty list passes.
                if (item.Grade.Score > item.Grade.MaxScore)
                {
                    DisplayAlert("خطا", "نمرات وارد شده نباید بیشتر از حداکثر نمره باشند", "تایید");
                    return false;
                }
            }
            return true;
        }

        private async void BtnOk_Clicked(object sender, EventArgs e)
        {
            //checking for grade
            if (CheckEnteredGrades())
            {
                //try to set to api; the button stays off until the server answers, and a call that
                //throws counts as failed
                if (await PublicTools.CallServerAsync(btnOk, () => ApiServices.SetClassSundryGradesAsync(_StudentsGradesList)))
                {
                    DisplayAlert("ثبت نمرات متفرقه", "نمره های دانشجویان با موفقیت ثبت شدند", "تایید");
                    Navigation.PopAsync();
                    // On Android a second page is popped as well.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        Navigation.PopAsync();
                    }
                }
                else
                {
                    DisplayAlert("خطا", "متاسفانه در هنگام ثبت خطایی رخ داده است", "تایید");
                }
            }
        }

        private void TxtScore_Focused(object sender, FocusEventArgs e)
        {
            // Only exactly "0.0" or "0.00" is cleared so typing replaces the zero; other text such
            // as "0" stays.
            if (((Entry)sender).Text == "0.0" || ((Entry)sender).Text == "0.00")
            {
                ((Entry)sender).Text = "";
            }
        }
    }
}
