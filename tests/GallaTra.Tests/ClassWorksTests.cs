using GallaTra.Pages;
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
            phone.Tap("btnCreateSession");
            phone.Tap("btnEditClassworks", 2);
            Assert.Equal(new[] { "جلسه جدید: جلسه جدید برای کلاس ایجاد شد", "خطا: جلسه جدید ایجاد نشد", "حضور دانشجو: حضور دانشجو در این جلسه تایید نشده است" }, phone.Alerts);
            phone.Alerts.Clear();

            phone.Tap("btnEditClassworks", 1);
            Assert.IsType<SetClassWorksDetailPage>(phone.CurrentPage);
            phone.Tap("btnSetClassWorks");
            phone.Pick("pkAbsentStatus", 1, 1);
            phone.Pick("pkAbsentStatus", 1, 2);
            phone.Pick("pkAbsentStatus", 2, 3);
            phone.Pick("pkAbsentStatus", 3, 4);
            phone.Pick("pkWorkStatus", 4, 1);
            phone.Type("توضیحات", "Great", 1);
            phone.Tap("btnSetClassWorks");
            phone.Pick("pkWorkStatus", 2, 2);
            phone.Type("توضیحات", "Late again", 2);
            phone.Tap("btnSetClassWorks");
            Assert.Equal(new[] { "خطا: لطفا وضعیت حضور غیاب همه را مشخص کنید", "خطا: لطفا همه موارد را برای دانشجویان حاضر پر کنید", "ثبت فعالیت ها: غیبت ها و فعالیتها با موفقیت ثبت شدند" }, phone.Alerts);
            Assert.IsType<HomePage>(phone.CurrentPage);

            phone.Tap("btnClassWorks", 1);
            phone.Tap("btnViewClassworks", 2);
            Assert.IsType<ShowClassWorksDetailPage>(phone.CurrentPage);
            Assert.Contains("سارا رضایی\n  حاضر\n  عالی\n  Great\n#2\n  نگار کریمی\n  حاضر\n  متوسط\n  Late again\n#3\n  مینا حسینی\n  غیبت موجه\n  نامشخص\n#4", phone.Screen());
        }
    }
}
