/*
 * Sets up shared app state at startup: one HttpClient bound to a fixed base address, theme colors
 * written to AppResources and the static bar-color fields, and the login page as the first screen.
 * Static properties hold the signed-in user, token and teacher classes for pages to read and
 * write.
 */
using GallaTra.Models;
using GallaTra.Pages;
using GallaTra.Services;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace GallaTra
{
    public partial class App : Xamarin.Forms.Application
    {
        /*
                Define Color styles */
        public static Color _statusBarColor = Color.FromRgb(252, 136, 0);
        /// <summary>
        /// Both bar colors start with the light-theme values, and ApplyBackgroundColor overwrites
        /// them.
        /// </summary>
        public static Color _navBarColor = Color.FromRgb(248, 249, 250);

        public static UserDataViewModel _CurrentUser { get; set; }
        public static string AppToken { set; get; }
        public static bool IsLoggedIn { set; get; }

        public static HttpClient _webClient;
        public static string _BaseApiUrl = "http://localhost:5080/";
        public static ObservableCollection<ClassInfoViewModel> _teacherClasses;

        public App()
        {
            InitializeComponent();

            // The client is created once here, so every page shares it and relative request paths
            // resolve against _BaseApiUrl.
            _webClient = new HttpClient { BaseAddress = new Uri(_BaseApiUrl) };
            // This runs before the login page is built, so that page is created with the theme
            // colors already set.
            ApplyBackgroundColor();
            MainPage = new LoginPage();
        }

        public static void ApplyBackgroundColor()
        {
            // Only Dark takes the dark colors; Light and Unspecified both fall to the else branch.
            // The dark branch leaves ClassDetailsViewGridColor and MainIconColor unchanged.
            if (App.Current.RequestedTheme == Xamarin.Forms.OSAppTheme.Dark)
            {
                AppResources.BackgroundColor = Color.FromRgb(33, 33, 33);
                AppResources.ClassNameText = Color.FromRgb(231, 231, 231);
                AppResources.MenuIconColor = Color.FromRgb(242, 242, 242);

                _statusBarColor = Color.FromRgb(55, 71, 79);
                _navBarColor = Color.FromRgb(33, 33, 33);
                AppResources.GridDetailsBackgroundColor = Color.FromRgb(33, 33, 33);

            }
            else
            {
                AppResources.BackgroundColor = Color.FromRgb(255, 255, 255);
                AppResources.ClassDetailsViewGridColor = Color.FromRgb(242, 242, 242);
                AppResources.ClassNameText = Color.FromRgb(78, 78, 78);
                AppResources.MenuIconColor = Color.FromRgb(51, 51, 51);
                AppResources.MainIconColor = Color.FromRgb(252, 136, 0);

                _statusBarColor = Color.FromRgb(252, 136, 0);
                _navBarColor = Color.FromRgb(248, 249, 250);
                AppResources.GridDetailsBackgroundColor = Color.FromRgb(242, 242, 242);

            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            // The link is only logged; no page changes.
            ApiServices.AddDebugMsg("AppLink Received", uri.AbsoluteUri);
        }
    }
}
