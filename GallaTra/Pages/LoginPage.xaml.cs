/*
 * Drives the login screen by switching between four layouts (login form, loading, no connection,
 * update required) and, once a user is authenticated, replacing the main page with an AppShell.
 * When the page appears, and again on retry, it runs a fixed chain: network check, then app
 * version check against the server, then automatic login with credentials saved in SecureStorage.
 * Each step runs only when the previous one passes, and each failure shows its own layout. Manual
 * login uses the same login API and either saves or clears the stored credentials.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            lblVersion.Text = "نرم افزار اساتید نمونه نسخه: " + AppInfo.VersionString;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Order matters: the version check makes a server call, and auto-login must not run
            // while the server demands an update.
            if (checkConnectivity())
            {
                if (await validateAppVersion())
                {
                    await validateUser();
                }
            }
        }

        /// <summary>
        /// Returns true only when internet access is reported; otherwise hides the other three
        /// layouts and shows the connectivity layout, whose retry button reruns the same chain.
        /// </summary>
        bool checkConnectivity()
        {
            if(Connectivity.NetworkAccess == NetworkAccess.Internet) { return true; }
            LoginLayout.IsVisible = false;
            LoadingLayout.IsVisible = false;
            UpdateAppLayout.IsVisible = false;
            ConnectivityLayout.IsVisible = true;
            return false;
        }

        async System.Threading.Tasks.Task<bool> validateAppVersion()
        {
            // The server's UserDataViewModel doubles as a version verdict: UserId 0 means this
            // version is accepted, and any other value means an update is required, with FullName
            // carrying the message text and PicUrl the update link.
            UserDataViewModel user = await ApiServices.ValidateAppVersionAsync(2, AppInfo.VersionString);
            if (user.UserId == 0)
            {
                return true;
            }
            LoginLayout.IsVisible = false;
            LoadingLayout.IsVisible = false;
            ConnectivityLayout.IsVisible = false;
            UpdateAppLayout.IsVisible = true;
            lblUpdateApp.Text = user.FullName;
            // The link is kept on the button so BtnUpdateApp_Clicked can read it back from the
            // sender.
            btnUpdateApp.CommandParameter = user.PicUrl;

            return false;
        }

        async System.Threading.Tasks.Task validateUser()
        {
            // Any exception here, whether from reading storage or from the auto-login itself,
            // falls back to showing the login form.
            try
            {
                string userName = await SecureStorage.GetAsync("userNameTea");
                string pass = await SecureStorage.GetAsync("passTea");

                // Auto-login happens only when both keys were saved; if either is missing, the
                // user sees the login form.
                if (userName != null && pass != null)
                {
                    await LoginWithUserPass(userName, pass);
                }
                else
                {
                    LoginLayout.IsVisible = true;
                    LoadingLayout.IsVisible = false;
                    ConnectivityLayout.IsVisible = false;
                    UpdateAppLayout.IsVisible = false;
                }

            }
            catch
            {
                LoginLayout.IsVisible = true;
                LoadingLayout.IsVisible = false;
                ConnectivityLayout.IsVisible = false;
                UpdateAppLayout.IsVisible = false;
            }

        }

        async System.Threading.Tasks.Task LoginWithUserPass(string userName, string pass)
        {
            LoginLayout.IsVisible = false;
            LoadingLayout.IsVisible = true;
            ConnectivityLayout.IsVisible = false;
            UpdateAppLayout.IsVisible = false;

            UserDataViewModel user = await ApiServices.LoginByVerAsync(userName, pass, AppInfo.VersionString);

            // A null user means the stored credentials were rejected; the form is shown again
            // without an alert, and the saved values are left untouched.
            if (user != null)
            {
                App._CurrentUser = user;
                AppShell appShell = new AppShell();
                Application.Current.MainPage = appShell;

                // Navigation to the home page runs only after the new shell is installed as
                // MainPage.
                await appShell.gotoHomePage();
            }
            else
            {
                LoginLayout.IsVisible = true;
                LoadingLayout.IsVisible = false;
            }
        }

        async void BtnLogin_Clicked(object sender, EventArgs e)
        {

            if (string.IsNullOrWhiteSpace(txtUsername.Text) || string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                await DisplayAlert("خطای ورود", "لطفاً نام کاربری و کلمه عبور را وارد کنید", "تایید");
                return;
            }

            LoginLayout.IsVisible = false;
            LoadingLayout.IsVisible = true;

            // The username is lowercased here and again when saved, so "AbC" is sent and stored as
            // "abc"; the password is sent exactly as typed.
            UserDataViewModel user = await ApiServices.LoginByVerAsync(txtUsername.Text.ToLower(), txtPassword.Text, AppInfo.VersionString);

            if (user != null)
            {

                App._CurrentUser = user;
                // With the switch on, credentials are saved under the same keys validateUser
                // reads. With it off, any previously saved pair is removed, so the next launch
                // does not log in automatically.
                if (swRememberMe.IsToggled)
                {
                    try
                    {
                        await SecureStorage.SetAsync("userNameTea", txtUsername.Text.ToLower());
                        await SecureStorage.SetAsync("passTea", txtPassword.Text);
                    }
                    catch
                    {
                        // Login still proceeds when saving fails; only this alert is shown.
                        await DisplayAlert("خطا", "متاسفانه امکان ذخیره اطلاعات ورود در سیستم شما وجود ندارد", "تایید");
                    }
                }
                else
                {
                    SecureStorage.Remove("userNameTea");
                    SecureStorage.Remove("passTea");
                }

                AppShell appShell = new AppShell();
                Application.Current.MainPage = appShell;

                await appShell.gotoHomePage();
            }
            else
            {
                LoginLayout.IsVisible = true;
                LoadingLayout.IsVisible = false;
                await DisplayAlert("خطای ورود", "نام کاربری یا کلمه عبور صحیح نیست", "تایید");
            }
        }

        async void BtnRetry_Clicked(object sender, EventArgs e)
        {
            if (checkConnectivity())
            {
                if (await validateAppVersion())
                {
                    await validateUser();
                }
            }
        }

        async void BtnUpdateApp_Clicked(object sender, EventArgs e)
        {
            // The process is ended only if the update link was launched; otherwise the page stays
            // on the update layout and shows an error alert.
            if (await Launcher.TryOpenAsync(((Button)sender).CommandParameter.ToString()))
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                await DisplayAlert("خطا", "ورود به صفحه بروز رسانی با خطا مواجه شد", "تایید");

            }
        }

        /// <summary>
        /// Pressing back on this page ends the whole process; returning true marks the press as
        /// handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
            return true;
        }
    }
}
