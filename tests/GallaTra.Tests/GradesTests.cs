/*
 * Covers grade entry and the report card. Main grades are entered one student at a time with a
 * running sum, and the last student's button submits. Sundry grades need a maximum score before
 * scores can be entered. A score above the maximum gives an error alert and keeps the same student
 * on screen. Reopening the pages shows what the server stored.
 */
using GallaTra.Pages;
using Xamarin.Forms;
using Xunit;

namespace GallaTra.Tests
{
    public class GradesTests
    {
        [Fact]
        public void MainGradesAreCheckedMovedThroughAndSentOnTheLast()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            // The second btnGrades followed by btnOK leads to main-grade entry, as the student
            // labels below show.
            phone.Tap("btnGrades", 2);
            phone.Tap("btnOK");
            phone.Type("txtScore", "41", 1);
            phone.Tap("btnNext");
            Assert.Equal(new[] { "خطا: نمرات وارد شده نباید بیشتر از حداکثر نمره باشند" }, phone.Alerts);
            // After the refused Next, the same student is still shown.
            Assert.Equal("505 - علی محمدی", setup.Text("lblStInfo"));

            phone.Type("txtScore", "35", 1);
            phone.Type("txtScore", "55.5", 2);
            // The sum label adds the fields as they are typed: 35 + 55.5 = 90.5.
            Assert.Equal("90.5", setup.Text("lblSumScore"));
            phone.Tap("btnNext");
            phone.Type("txtScore", "20", 1);
            phone.Tap("btnNext");
            // On the last student, the Next button's text changes to a confirm-and-submit label.
            Assert.Equal("تایید و ثبت نمرات", phone.Run(() => phone.Find<Button>("btnNext").Text));
            phone.Type("txtScore", "30", 2);
            phone.Tap("btnNext");
            Assert.Equal("ثبت نمره ها: نمره های دانشجویان با موفقیت ثبت شدند", phone.Alerts[1]);
            Assert.IsType<HomePage>(phone.CurrentPage);

            phone.Tap("btnGrades", 2);
            phone.Tap("btnOK");
            // Reopening shows the first student's stored sum again.
            Assert.Equal("90.5", setup.Text("lblSumScore"));
            phone.Tap("btnNext");
            phone.Tap("btnNext");
            Assert.Equal("507 - حسین جعفری", setup.Text("lblStInfo"));
            // The third student has only 30 in row 2; it is compared as a number so the label's
            // formatting does not matter.
            Assert.Equal(30m, decimal.Parse(setup.Text("lblSumScore")));
        }

        [Fact]
        public void SundryGradesWantAMaximumAndAreStored()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Tap("btnGrades", 1);
            phone.Pick("pkGradesType", 1);
            phone.Pick("pkSundryScores", 1);
            // Pressing OK before a maximum is typed gives the first error alert.
            phone.Tap("btnOK");
            phone.Type("txtMaxScore", "15");
            phone.Tap("btnOK");
            // The label shows the chosen sundry grade type.
            Assert.Equal("Project", setup.Text("lblSundryGradeInfo"));
            // 16 is above the maximum of 15, so the next save is refused.
            phone.Type("txtScore", "16", 1);
            phone.Tap("btnOk");
            phone.Type("txtScore", "14", 1);
            // Row 2 is left empty and is expected to come back as 0.0.
            phone.Type("txtScore", "12.5", 3);
            phone.Tap("btnOk");
            Assert.Equal(new[] { "خطا: لطفاً حداکثر نمره را مشخص کنید", "خطا: نمرات وارد شده نباید بیشتر از حداکثر نمره باشند", "ثبت نمرات متفرقه: نمره های دانشجویان با موفقیت ثبت شدند" }, phone.Alerts);

            phone.Tap("btnGrades", 1);
            phone.Pick("pkGradesType", 1);
            phone.Pick("pkSundryScores", 1);
            phone.Type("txtMaxScore", "15");
            phone.Tap("btnOK");
            // The stored scores reappear with one decimal, each next to its maximum of 15.
            Assert.Contains("#1\n  سارا رضایی\n  [txtScore] 14.0\n  15\n#2\n  نگار کریمی\n  [txtScore] 0.0\n  15\n#3\n  مینا حسینی\n  [txtScore] 12.5", phone.Screen());
        }

        [Fact]
        public void TheReportCardShowsMainAndSundryGradesOrNone()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("classgrades");
            Assert.Contains("#1\n  501\n  سارا رضایی", phone.Screen());
            phone.Pick("pkTerm", 1);
            phone.Tap("btnKarnameh", 1);
            Assert.IsType<GradesPage>(phone.CurrentPage);
            Assert.Contains("نام دانشجو:زهرا صادقی\nشناسه:K-095\nکلاس:کودکان 3\nتاریخ شروع:1405/04/01\nکد دانشجو:508\nترم:تابستان 1405\nشعبه:مرکزی\nاستاد:مریم احمدی\n", phone.Screen());
            // The total adds the main grades and their maxima: 18.5 + 17 + 52 = 87.50 out of 20 +
            // 20 + 60 = 100. Sundry grades are listed separately.
            Assert.Contains("Listening\n18.50\n20\nSpeaking\n17.00\n20\nFinal Exam\n52.00\n60\nTotal :\n87.50\n100\nنمرات متفرقه\nشرح فعالیت\nنمره\nاز\nQuiz\n9.00\n10\n", phone.Screen());

            phone.Back();
            phone.Tap("btnKarnameh", 2);
            // A student with no grades gets a no-grades message and no Total line.
            Assert.Contains("هیچ نمره ای برای این کلاس ثبت نشده است.", phone.Screen());
            Assert.DoesNotContain("Total :", phone.Screen());

            phone.Back();
            // This filter leaves no classes, so the class picker is disabled with a none title and
            // no report buttons are listed.
            phone.Pick("pkStSex", 1);
            Assert.False(phone.Run(() => phone.Find<Picker>("pkClasses").IsEnabled));
            Assert.Equal("هیچ موردی وجود ندارد", phone.Run(() => phone.Find<Picker>("pkClasses").Title));
            Assert.DoesNotContain("btnKarnameh", phone.Screen());
        }
    }
}
