/*
 * Drives the class-work screens through the Phone helper against the server that Setup starts. The
 * first test has a teacher create sessions, fill in attendance and ratings, and view what was
 * stored. The second test makes chosen server calls fail and checks that the pages stay put and
 * the teacher gets alerts. Controls are addressed by name and, where rows repeat a name, by a
 * 1-based occurrence number. Assertions read the collected alerts, the current page type and the
 * rendered screen text.
 */
using System.Linq;
using GallaTra.Pages;
using Xamarin.Forms;
using Xunit;

namespace GallaTra.Tests
{
    public class ClassWorksTests
    {
        [Fact]
        public void ASessionIsCreatedCheckedStoredAndViewed()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Tap("btnClassWorks", 1);
            phone.Tap("btnCreateSession");
            // A second create on the same class is expected to be refused, which gives the error
            // alert second in the list below.
            phone.Tap("btnCreateSession");
            // This tap on the second session's edit button is expected to raise the third alert
            // rather than open the editor.
            phone.Tap("btnEditClassworks", 2);
            Assert.Equal(new[] { "جلسه جدید: جلسه جدید برای کلاس ایجاد شد", "خطا: جلسه جدید ایجاد نشد", "حضور دانشجو: حضور دانشجو در این جلسه تایید نشده است" }, phone.Alerts);
            // Cleared so the next assertion sees only the alerts from the editing phase.
            phone.Alerts.Clear();

            phone.Tap("btnEditClassworks", 1);
            Assert.IsType<SetClassWorksDetailPage>(phone.CurrentPage);
            // Saving before any attendance is picked gives the first error of the next assertion.
            phone.Tap("btnSetClassWorks");
            // The second argument is the picker item and the third the row, so rows 1 and 2 become
            // item 1, which the view shows as present.
            phone.Pick("pkAbsentStatus", 1, 1);
            phone.Pick("pkAbsentStatus", 1, 2);
            // Row 3 gets item 2, which shows as an excused absence with no rating or note in the
            // view below.
            phone.Pick("pkAbsentStatus", 2, 3);
            phone.Pick("pkAbsentStatus", 3, 4);
            phone.Pick("pkWorkStatus", 4, 1);
            phone.Type("توضیحات", "Great", 1);
            // Row 2 is present but has no rating yet, so this save gives the second error.
            phone.Tap("btnSetClassWorks");
            phone.Pick("pkWorkStatus", 2, 2);
            phone.Type("توضیحات", "Late again", 2);
            // With every present row rated, the save succeeds and returns to the home page.
            phone.Tap("btnSetClassWorks");
            Assert.Equal(new[] { "خطا: لطفا وضعیت حضور غیاب همه را مشخص کنید", "خطا: لطفا همه موارد را برای دانشجویان حاضر پر کنید", "ثبت فعالیت ها: غیبت ها و فعالیتها با موفقیت ثبت شدند" }, phone.Alerts);
            Assert.IsType<HomePage>(phone.CurrentPage);

            phone.Tap("btnClassWorks", 1);
            phone.Tap("btnViewClassworks", 2);
            Assert.IsType<ShowClassWorksDetailPage>(phone.CurrentPage);
            // Each row is preceded by its #n marker; the absent row shows an unknown rating and no
            // note line.
            Assert.Contains("سارا رضایی\n  حاضر\n  عالی\n  Great\n#2\n  نگار کریمی\n  حاضر\n  متوسط\n  Late again\n#3\n  مینا حسینی\n  غیبت موجه\n  نامشخص\n#4", phone.Screen());
        }

        [Fact]
        public void FailedCallsKeepThePagesAndTellTheTeacher()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            // GetCurrentDateTime now gets a 500, yet the class page is still expected to show both
            // buttons.
            setup.Failing = "Public/GetCurrentDateTime";
            phone.Tap("btnClassWorks", 1);
            Assert.True(phone.Run(() => phone.Find<Button>("btnEditClassworks").IsVisible && phone.Find<Button>("btnViewClassworks", 2).IsVisible));

            // From here on, failing requests lose their connection instead of getting a status
            // code.
            setup.Dropped = true;
            setup.Failing = "ClassWorks/CreateClassSession";
            phone.Tap("btnCreateSession");
            setup.Failing = "ClassWorks/GetClassWorks";
            // The view page opens even though its data request fails.
            phone.Tap("btnViewClassworks", 2);
            Assert.IsType<ShowClassWorksDetailPage>(phone.CurrentPage);
            phone.Back();
            phone.Tap("btnEditClassworks", 1);
            // When the editor's data cannot load, its save button stays disabled.
            Assert.False(phone.Run(() => phone.Find<Button>("btnSetClassWorks").IsEnabled));
            phone.Back();
            Assert.Equal("خطا: جلسه جدید ایجاد نشد", phone.Alerts[0]);
            // The other two alerts are checked only by the title before the colon.
            Assert.Equal(new[] { "خطا", "خطا" }, phone.Alerts.Skip(1).Select(alert => alert.Split(':')[0]));
            phone.Alerts.Clear();

            setup.Failing = "ClassWorks/SetClassWorks";
            phone.Tap("btnEditClassworks", 1);
            for (int row = 1; row <= 4; row++)
                phone.Pick("pkAbsentStatus", 2, row);
            // The first save hits a dropped connection and the second hits a 500; both keep the
            // editor open with the same error text.
            phone.Tap("btnSetClassWorks");
            setup.Dropped = false;
            phone.Tap("btnSetClassWorks");
            Assert.IsType<SetClassWorksDetailPage>(phone.CurrentPage);
            // Clearing Failing lets the third save reach the server and succeed.
            setup.Failing = null;
            phone.Tap("btnSetClassWorks");
            Assert.IsType<HomePage>(phone.CurrentPage);
            Assert.Equal(new[] { "خطا: متاسفانه در هنگام ثبت خطایی رخ داده است", "خطا: متاسفانه در هنگام ثبت خطایی رخ داده است", "ثبت فعالیت ها: غیبت ها و فعالیتها با موفقیت ثبت شدند" }, phone.Alerts);
        }
    }
}
