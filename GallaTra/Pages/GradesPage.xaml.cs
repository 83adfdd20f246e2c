/*
 * Builds a read-only grade report for one student in one class, all inside the page constructor.
 * It fetches the class details, then the main grades, and then the sundry grades from ApiServices,
 * waiting on each call synchronously, so the page is complete when construction returns. The
 * sundry grades are fetched only when main grades exist. Main grades fill grdMainGrades row by row
 * and end with a separator and a bold totals row. Sundry grades fill grdSundryGrades with no
 * totals.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GallaTra.Models;
using GallaTra.Services;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GradesPage : ContentPage
    {
       int _ClassId;
        public GradesPage(int classId, StudentSimpleInfoViewModel student)
        {
            InitializeComponent();
            _ClassId = classId;

            // Task.Run starts the async call off the calling context, and .Result blocks the
            // constructor until the class info arrives.
            var ClassInfo = Task.Run(async () => await ApiServices.GetClassInfoAsync(_ClassId)).Result;
            lblStName.Text = "نام دانشجو:" + student.StudentName;
            lblClassCode.Text = "شناسه:" + ClassInfo.ClassCode;
            lblClassType.Text = "کلاس:" + ClassInfo.ClassType;
            lblStartDate.Text = "تاریخ شروع:" + ClassInfo.StartDate;

            lblStCode.Text = "کد دانشجو:" + student.StudentCode;
            lblTerm.Text = "ترم:" + ClassInfo.TermNo;
            lblBranch.Text = "شعبه:" + ClassInfo.BranchTitle;
            lblTeacherName.Text = "استاد:" + ClassInfo.TeacherName;

            var Items = Task.Run(async () => await ApiServices.MainGradesAsync(_ClassId, student.StudentId)).Result;
            // With no main grades, the sundry call is never made and lblSundryGrades is reused to
            // show the empty-state message.
            if (Items.Count == 0)
            {
                grdMainGrades.IsVisible = false;
                grdSundryGrades.IsVisible = false;
                lblSundryGrades.IsVisible = true;
                lblSundryGrades.Text = "هیچ نمره ای برای این کلاس ثبت نشده است.";
            }
            else
            {
                grdMainGrades.IsVisible = true;
                // The row counter starts at 1 and is incremented before each use, so the first
                // grade lands in row 2. With three grades, rows 2–4 hold them, row 5 the separator
                // and row 6 the totals.
                var i = 1;
                decimal Total = 0;
                decimal TotalMax = 0;
                foreach (var item in Items)
                {
                    i += 1;
                    grdMainGrades.Children.Add(new Label() { Text = item.ActionName, HorizontalOptions = LayoutOptions.Start , FontFamily = "Arial" }, 0, i);
                    // Score is shown with two decimals, while MaxScore uses its default
                    // formatting.
                    grdMainGrades.Children.Add(new Label() { Text = item.Score.ToString("0.00"), HorizontalOptions = LayoutOptions.Center, FontFamily = "Arial" }, 1, i);
                    grdMainGrades.Children.Add(new Label() { Text = item.MaxScore.ToString(), HorizontalOptions = LayoutOptions.Center, FontFamily = "Arial" }, 2, i);
                    // The running sums feed the totals row, for example 4.5 plus 8 gives a Total
                    // of 12.50.
                    Total += item.Score;
                    TotalMax += item.MaxScore;
                }
                //Total
                i += 1;
                var box = new BoxView { VerticalOptions = LayoutOptions.Center, HeightRequest = 1, Color = Color.Black };
                grdMainGrades.Children.Add(box, 0, i);
                // Spanning all three columns turns the 1-unit-high black box into a horizontal
                // rule under the grade rows.
                Grid.SetColumnSpan(box, 3);
                i += 1;
                grdMainGrades.Children.Add(new Label() { Text = "Total :", HorizontalOptions = LayoutOptions.Start, FontFamily = "Arial", FontAttributes = FontAttributes.Bold }, 0, i);
                grdMainGrades.Children.Add(new Label() { Text = Total.ToString("0.00"), HorizontalOptions = LayoutOptions.Center, FontFamily = "Arial", FontAttributes = FontAttributes.Bold }, 1, i);
                grdMainGrades.Children.Add(new Label() { Text = TotalMax.ToString(), HorizontalOptions = LayoutOptions.Center, FontFamily = "Arial", FontAttributes = FontAttributes.Bold }, 2, i);
                // This call blocks until the result arrives, in the same way as the two fetches
                // above.
                var itemsSundry = Task.Run(async () => await ApiServices.SundryGradesAsync(_ClassId, student.StudentId)).Result;
                if (itemsSundry.Count == 0)
                {
                    lblSundryGrades.IsVisible = false;
                    grdSundryGrades.IsVisible = false;
                }
                else
                {
                    lblSundryGrades.IsVisible = true;
                    grdSundryGrades.IsVisible = true;
                    // Sundry rows restart at row 2 in their own grid.
                    i = 1;
                    foreach (var item in itemsSundry)
                    {
                        i += 1;
                        grdSundryGrades.Children.Add(new Label() { Text = item.ActionName, HorizontalOptions = LayoutOptions.Start , FontFamily = "Arial"}, 0, i);
                        grdSundryGrades.Children.Add(new Label() { Text = item.Score.ToString("0.00"), HorizontalOptions = LayoutOptions.Center, FontFamily = "Arial" }, 1, i);
                        grdSundryGrades.Children.Add(new Label() { Text = item.MaxScore.ToString(), HorizontalOptions = LayoutOptions.Center, FontFamily = "Arial" }, 2, i);
                    }
                }
            }
        }
    }
}
