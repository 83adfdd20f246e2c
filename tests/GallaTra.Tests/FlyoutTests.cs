/*
 * Exercises the flyout pages, which are reached through phone.Go by route name. These cover branch
 * contacts, the complaint form, personal messages with links and pull-to-refresh, the news tabs,
 * the about pages, log-off and the home page's back prompt. Dialing, texting, maps and opening
 * links are not carried out; each is written as a string to PhoneDevice.Actions, which Setup
 * clears and the tests compare. Data that should reach the server is read back through
 * setup.Store.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using GallaTra.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GallaTra.Tests
{
    public class FlyoutTests
    {
        [Fact]
        public void BranchesListTheirPhonesAndCallTextAndMap()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("branches");
            string screen = phone.Screen();
            Assert.Contains("مرکزی\nخیابان انقلاب، کوچه بهار، پلاک 12\n(مکان یابی) \n", screen);
            Assert.Contains("تلفن\n021-66400000\n(تماس) \n\uf1ac\nفکس\n021-66400001\n\uf199\nایمیل\ninfo@example.com\n\uf27a\nپیامک\n3000-1405\n(پیامک) \nغرب\n", screen);
            // The second call link belongs to the second branch, so the recorded number is not the
            // one shown above for the first branch.
            phone.Tap("تماس", 2);
            // The recorded text shows the dashes of 3000-1405 removed and a trailing space kept.
            phone.Tap("پیامک");
            // The map action carries the second branch's coordinates and a label.
            phone.Tap("مکان یابی", 2);
            Assert.Equal(new[] { "call 02144100000", "sms 30001405 ", "map 35.7291,51.3075 Evvomex Language Institute" }, PhoneDevice.Actions);
        }

        [Fact]
        public void AComplaintIsCheckedStoredAndTheFormCleared()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("discontents");
            phone.Type("txtFName", "علی");
            phone.Type("txtLName", "رضایی");
            phone.Type("txtDiscontentText", "کلاس ها سرد است");
            // The phone number is still empty, so this send gives the first error.
            phone.Tap("btnSend");
            phone.Type("txtPhone", "0912123456");
            // Ten digits fail the mobile check, which wants eleven starting with 09.
            phone.Tap("btnSend");
            phone.Type("txtPhone", "09121234567");
            phone.Type("txtEmail", "ali@site");
            // An email without a dot after the @ is refused.
            phone.Tap("btnSend");
            phone.Type("txtEmail", "ali@site.com");
            phone.Tap("btnSend");
            Assert.Equal(new[] { "خطا: لطفاً نام، نام خانوادگی، موبایل و متن را وارد کنید", "خطا: شماره موبایل صحیح نیست", "خطا: ایمیل صحیح نیست", "ارسال شد: انتقاد یا پیشنهاد شما با موفقیت ثبت شد" }, phone.Alerts);
            // Single also proves that the three refused sends stored nothing.
            var stored = setup.Store.Discontents.Single();
            Assert.Equal(("علی", "رضایی", "09121234567", "ali@site.com", "کلاس ها سرد است"), (stored.FName, stored.LName, stored.Phone, stored.Email, stored.DiscontentText));
            // A successful send clears the fields.
            Assert.Equal("", phone.Run(() => phone.Find<Entry>("txtPhone").Text));
            Assert.Equal("", phone.Run(() => phone.Find<Editor>("txtDiscontentText").Text));
        }

        [Fact]
        public async Task MessagesComeNewestFirstWithLinksAndRefresh()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("personalmessages");
            // Messages are listed newest first, and a URL found in a message's text is added as a
            // tappable link line.
            Assert.Contains("برنامه ترم زمستان\nبرنامه ترم زمستان در https://www.example.com/winterقرار گرفت. \r\nلطفاً بررسی کنید. \nlink https://www.example.com/winter\nمدیریت\n1405/09/20 16:20\nجلسه اساتید\n", phone.Screen());
            // The id of the newest message shown is remembered in secure storage.
            Assert.Equal("22", await SecureStorage.GetAsync("latestMessageIdTea"));
            phone.Tap("https://www.example.com/winter");
            Assert.Equal(new[] { "open https://www.example.com/winter" }, PhoneDevice.Actions);

            // The message is added straight to the server's store so that only a refresh can bring
            // it in.
            setup.Store.AppMessages.Add(new ApiServer.AppMessage { AppMessageID = 23, UserType = "teacher", UserId = 7, SenderName = "آموزش", MessageTitle = "کارگاه", MessageText = "کارگاه آموزشی شنبه", CreatedOn = System.DateTime.Now });
            phone.Refresh("RefreshV");
            Assert.Contains("== پیامهای شخصی ==\nکارگاه\nکارگاه آموزشی شنبه \n", phone.Screen());
            // Splitting on an older message's title and subtracting one counts its occurrences,
            // which checks that the refresh did not list it twice.
            Assert.Equal(1, phone.Screen().Split("جلسه اساتید\n").Length - 1);
            Assert.Equal("23", await SecureStorage.GetAsync("latestMessageIdTea"));
            // The refresh indicator must be reset after the reload.
            Assert.False(phone.Run(() => phone.Find<RefreshView>("RefreshV").IsRefreshing));
        }

        [Fact]
        public void APullBeforeTheFirstLoadEndsShowsTheMessagesOnce()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            // The navigation and the pull happen in one UI step, so the pull starts before the
            // first load has finished.
            phone.Run(() =>
            {
                Shell.Current.GoToAsync("//personalmessages");
                phone.Find<RefreshView>("RefreshV").IsRefreshing = true;
            });
            // The two loads must not both append their messages.
            Assert.Equal(1, phone.Screen().Split("جلسه اساتید\n").Length - 1);
            Assert.False(phone.Run(() => phone.Find<RefreshView>("RefreshV").IsRefreshing));
        }

        [Fact]
        public async Task EachNewsTabListsItsCategoryAndOpensTheNews()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("newsnotify");
            // Each tab lists only its own category, as the different first items show.
            Assert.Contains("#1\n  زمان امتحانات پایان ترم\n  1405/09/19 09:00\n  (btnShowNews) مشاهده\n#2\n  تعطیلی کلاسها در روز جمعه\n", phone.Screen());
            phone.Go("newsclasses");
            Assert.Contains("#1\n  ثبت نام دوره های زمستان\n", phone.Screen());
            phone.Go("newsnassir");
            Assert.Contains("#1\n  افتتاح شعبه غرب\n", phone.Screen());
            phone.Tap("btnShowNews");
            Assert.IsType<WebViewerPage>(phone.CurrentPage);
            // The news page URL is built from the base URL and the news item's id.
            string url = App._BaseApiUrl + "Page/m/News/2f0c6c7e-3c4f-4a0e-9a57-1c1f1d0a0004";
            Assert.Contains("== افتتاح شعبه غرب ==\nweb WViewer " + url, phone.Screen());
            // Fetching the same URL checks that the server really serves the article.
            Assert.Contains("شعبه غرب مؤسسه افتتاح شد.", await new HttpClient().GetStringAsync(url));
        }

        [Fact]
        public async Task TheAboutPagesShowTheInstituteAndTheVersion()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            phone.Go("about");
            // The about page is a web view of a server page under the base URL.
            Assert.Contains("web WViewer " + App._BaseApiUrl + "Page/m/About", phone.Screen());
            Assert.Contains("مؤسسه زبان نمونه", await new HttpClient().GetStringAsync(App._BaseApiUrl + "Page/m/About"));
            phone.Go("aboutapp");
            Assert.Equal(AppInfo.VersionString, setup.Text("lblAppVersion"));
        }

        [Fact]
        public async Task LogOffForgetsTheCredentialsAndShowsSignIn()
        {
            using var setup = new Setup(signIn: false);
            // Signing in with remember checked stores the credentials that log-off must erase.
            setup.SignIn(remember: true);
            var phone = setup.Phone;
            phone.Go("logoff");
            phone.Tap("btnLogOff");
            Assert.IsType<LoginPage>(phone.CurrentPage);
            Assert.Null(await SecureStorage.GetAsync("userNameTea"));
            Assert.Null(await SecureStorage.GetAsync("passTea"));
            // Log-off also clears the static user and class list on App.
            Assert.Null(App._CurrentUser);
            Assert.Null(App._teacherClasses);

            // Without remember, there is nothing to forget, so the button is disabled and a
            // message explains why.
            setup.SignIn();
            phone.Go("logoff");
            Assert.False(phone.Run(() => phone.Find<Button>("btnLogOff").IsEnabled));
            Assert.Equal("نام کاربری و کلمه عبور شما در سیستم ذخیره نشده", setup.Text("lblLogOffMsg"));
        }

        [Fact]
        public void BackOnTheHomePageAsksBeforeLeaving()
        {
            using var setup = new Setup();
            var phone = setup.Phone;
            // The back-button prompt is answered with no, so the app stays on the home page.
            phone.NextAnswer = false;
            phone.Back();
            Assert.Equal(new[] { "خروج: آیا میخواهید از نرم افزار خارج شوید؟" }, phone.Alerts);
            Assert.IsType<HomePage>(phone.CurrentPage);
        }
    }
}
