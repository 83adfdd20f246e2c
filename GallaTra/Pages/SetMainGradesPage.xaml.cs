/*
 * Shows a class's students one at a time, listing each student's grades with score and maximum
 * totals, and sends every student's grades together from the last student. The constructor loads
 * the whole list once, and _CurrentIndex picks which entry ShowStudentInfo, the validation and the
 * total recalculation read. Both navigation buttons check the current student's scores before
 * moving, so no student can be left with a score above its maximum.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GallaTra.Models;
using GallaTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetMainGradesPage : ContentPage
    {
        private List<StudentGradesViewModel> _StudentsGradesList;
        /// <summary>
        /// _StudentsCount is set once from the loaded list, and _CurrentIndex stays between 0 and
        /// _StudentsCount - 1.
        /// </summary>
        private int _CurrentIndex, _StudentsCount;

        private void ShowStudentInfo()
        {
            lblStInfo.Text = _StudentsGradesList[_CurrentIndex].StudentCode + " - " +
                             _StudentsGradesList[_CurrentIndex].StudentName;
            lstGrades.ItemsSource = _StudentsGradesList[_CurrentIndex].GradesList;

            // Example: scores of 15 out of 20 and 3 out of 5 show 18 and 25.
            decimal sumScore = 0, sumMaxScore = 0;
            foreach (var grade in _StudentsGradesList[_CurrentIndex].GradesList)
            {
                sumScore += grade.Score;
                sumMaxScore += grade.MaxScore;
            }

            lblSumScore.Text = sumScore.ToString();
            lblSumMax.Text = sumMaxScore.ToString();
        }

        private bool CheckEnteredGrades()
        {
            foreach (var grade in _StudentsGradesList[_CurrentIndex].GradesList)
            {
                // A score equal to its maximum passes; the first one above it shows the alert and
                // stops the check.
                if (grade.Score > grade.MaxScore)
                {
                    DisplayAlert("خطا", "نمرات وارد شده نباید بیشتر از حداکثر نمره باشند", "تایید");
                    return false;
                }
            }

            return true;
        }

        public SetMainGradesPage(int classId)
        {
            InitializeComponent();
            
            // The constructor waits for the list, so the first student is shown only after the
            // server answers.
            _StudentsGradesList = Task.Run(async () => await ApiServices.GetClassGradesListAsync(classId)).Result;
            _CurrentIndex = 0;
            _StudentsCount = _StudentsGradesList.Count;
            btnPrev.IsEnabled = false;
            ShowStudentInfo();
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            if (!CheckEnteredGrades())
                return;
            
            // With 3 students, index 2 is the last one, so pressing again there goes to the else
            // branch and submits instead of moving.
            if (_CurrentIndex < _StudentsCount - 1)
            {
                _CurrentIndex++;
                ShowStudentInfo();
                if (_CurrentIndex > 0)
                    btnPrev.IsEnabled = true;
                // On the last student the button's text and colour change to show that the next
                // press submits.
                if (_CurrentIndex == _StudentsCount - 1)
                {
                    btnNext.Text = "تایید و ثبت نمرات";
                    btnNext.BackgroundColor = Color.FromHex("dc3545");
                }
            }
            else
            {
                // On the last student the same button sends every student's grades, and stays off
                // until the server answers; a call that throws counts as failed.
                if (await PublicTools.CallServerAsync(btnNext, () => ApiServices.SetClassGradesAsync(_StudentsGradesList)))
                {
                    DisplayAlert("ثبت نمره ها", "نمره های دانشجویان با موفقیت ثبت شدند", "تایید");
                    // On Android a second page is popped as well.
                    Navigation.PopAsync();
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                        Navigation.PopAsync();
                }
                else
                    DisplayAlert("خطا", "متاسفانه در هنگام ثبت خطایی رخ داده است", "تایید");
            }
        }

        private void BtnPrev_Clicked(object sender, EventArgs e)
        {
            if (!CheckEnteredGrades())
                return;

            if (_CurrentIndex > 0)
            {
                _CurrentIndex--;
                ShowStudentInfo();
                // After stepping back from the last student, the current one is never the last, so
                // the button gets back its normal text and colour.
                btnPrev.IsEnabled = _CurrentIndex > 0;
                btnNext.Text = "دانشجوی بعدی";
                btnNext.BackgroundColor = Color.FromHex("28a745");
            }
        }

        private void TxtScore_Focused(object sender, FocusEventArgs e)
        {
            // A zero value shown as "0.0" or "0.00" is cleared when the entry gains focus.
            if (((Entry) sender).Text == "0.0" || ((Entry) sender).Text == "0.00")
                ((Entry) sender).Text = "";
            btnNext.Focus();
        }

        private void TxtScore_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the score total is recomputed here, from the model's Score values, because
            // typing does not change the maximums.
            decimal sumScore = 0;
            foreach (var grade in _StudentsGradesList[_CurrentIndex].GradesList)
                sumScore += grade.Score;
            lblSumScore.Text = sumScore.ToString();
        }
    }
}
