/*
 * Tests sign-in and the home page. They cover correct, empty and wrong credentials, remembered
 * credentials on the next start, the no-network retry screen and the forced-update screen. They
 * also cover the class-card badges, app links and theme colours. Some tests pass a data callback
 * to Setup to change the seeded JSON. setup.Start restarts the app against the same server and
 * secure storage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GallaTra.Tests
{
    public class SignInTests
    {
        [Fact]
        public async Task GoodCredentialsLandOnTheHomePageWithTheClasses()
        {
            using var setup = new Setup();
            string screen = setup.Phone.Screen();
            Assert.Contains("== کلاسهای من ==", screen);
            Assert.Contains("کلاس K-101 ترم پاییز 1405", screen);
            Assert.Equal("teacher", App._CurrentUser.Username);
            // The picture URL is built from the base URL and the teacher's id.
            Assert.Equal(App._BaseApiUrl + "EvvomexFtpRoot/Teachers/7.jpg", App._CurrentUser.PicUrl);
            // Without remember, nothing is written to secure storage.
            Assert.Null(await SecureStorage.GetAsync("userNameTea"));
        }

        [Fact]
        public void ATeacherWithNoPictureSignsIn()
        {
            // The seed's first teacher gets a null picture, and sign-in must still work and leave
            // PicUrl null.
            using var setup = new Setup(data: seed => seed["Teachers"][0]["PicUrl"] = null);
            Assert.Contains("== کلاسهای من ==", setup.Phone.Screen());
            Assert.Null(App._CurrentUser.PicUrl);
        }

        [Fact]
        public async Task RememberedCredentialsSignInByThemselvesOnTheNextStart()
        {
            using var setup = new Setup(signIn: false);
            setup.SignIn(remember: true);
            Assert.Equal("teacher", await SecureStorage.GetAsync("userNameTea"));
            Assert.Equal(Setup.Password, await SecureStorage.GetAsync("passTea"));

            // Restarting with stored credentials reaches the home page with no typing.
            setup.Start();
            Assert.Contains("== کلاسهای من ==", setup.Phone.Screen());
        }

        [Fact]
        public void EmptyFieldsAndAWrongPasswordAreRefused()
        {
            using var setup = new Setup(signIn: false);
            // Tapping login with empty fields gives the first alert; the wrong password gives the
            // second.
            setup.Phone.Tap("btnLogin");
            setup.SignIn(password: "wrong");
            Assert.Equal(new[] { "خطای ورود: لطفاً نام کاربری و کلمه عبور را وارد کنید", "خطای ورود: نام کاربری یا کلمه عبور صحیح نیست" }, setup.Phone.Alerts);
            Assert.IsType<GallaTra.Pages.LoginPage>(setup.Phone.CurrentPage);
            Assert.True(setup.Phone.Run(() => setup.Phone.Find<Button>("btnLogin").IsVisible));
        }

        [Fact]
        public void NoNetworkShowsRetryUntilTheNetworkIsBack()
        {
            using var setup = new Setup(signIn: false);
            PhoneDevice.Network = NetworkAccess.None;
            setup.Start();
            // Without a network the login form is not shown, so Find throws.
            Assert.Throws<InvalidOperationException>(() => setup.Phone.Find<Entry>("txtUsername"));
            setup.Phone.Tap("btnRetry");
            // Retrying while still offline keeps the retry screen.
            Assert.Throws<InvalidOperationException>(() => setup.Phone.Find<Entry>("txtUsername"));

            PhoneDevice.Network = NetworkAccess.Internet;
            setup.Phone.Tap("btnRetry");
            setup.SignIn();
            Assert.Contains("== کلاسهای من ==", setup.Phone.Screen());
        }

        [Fact]
        public void AnOutdatedVersionShowsTheUpdateMessage()
        {
            // A minimum version above the app's version shows the update message and hides the
            // login form.
            using var setup = new Setup(signIn: false, data: seed => seed["MinAppVersion"] = "999.0.0.0");
            Assert.Equal("نسخه جدید نرم افزار منتشر شده است، لطفاً نرم افزار را به روز رسانی کنید", setup.Text("lblUpdateApp"));
            Assert.Equal("https://app.example.com/teachers/update", setup.Phone.Run(() => setup.Phone.Find<Button>("btnUpdateApp").CommandParameter));
            Assert.Throws<InvalidOperationException>(() => setup.Phone.Find<Entry>("txtUsername"));
        }
    }

    public class HomeTests
    {
        [Fact]
        public void EachClassCardShowsItsNewItemsBadge()
        {
            using var setup = new Setup();
            // Badges for the three cards; a card with no new items shows an empty label.
            Assert.Equal(new[] { "4", "1", "" }, Enumerable.Range(1, 3).Select(row => setup.Text("lblNewItems", row)));
            Assert.Equal(3, App._teacherClasses.Count);
        }

        [Fact]
        public void AnAppLinkReachesTheDebugOutput()
        {
            using var setup = new Setup(signIn: false);
            // The link is sent on the phone's UI side, and the app is expected to write it to
            // debug output.
            setup.Phone.Run(() => setup.Phone.App.SendOnAppLinkRequestReceived(new Uri("https://app.example.com/class/101")));
            Assert.Contains("AppLink Received: https://app.example.com/class/101", setup.Phone.DebugLines);
        }

        [Fact]
        public void TheThemeSetsDarkOrLightColours()
        {
            // Each Setup starts a new app with the given theme, so the colours are read while that
            // Setup is alive.
            using (new Setup(signIn: false, theme: OSAppTheme.Dark))
            {
                Assert.Equal(Color.FromRgb(33, 33, 33), AppResources.BackgroundColor);
                Assert.Equal(Color.FromRgb(231, 231, 231), AppResources.ClassNameText);
                Assert.Equal(Color.FromRgb(55, 71, 79), App._statusBarColor);
            }
            using (new Setup(signIn: false))
            {
                Assert.Equal(Color.FromRgb(255, 255, 255), AppResources.BackgroundColor);
                Assert.Equal(Color.FromRgb(78, 78, 78), AppResources.ClassNameText);
                Assert.Equal(Color.FromRgb(252, 136, 0), App._statusBarColor);
                Assert.Equal(Color.FromRgb(242, 242, 242), AppResources.GridDetailsBackgroundColor);
            }
        }
    }
}
