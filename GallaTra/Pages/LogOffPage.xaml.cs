/*
 * Lets a signed-in user sign off or quit. On appearing, the page reads the stored username from
 * secure storage and disables the log-off button when none is saved. Log off deletes the stored
 * username, password and latest message id, resets App's static current user and class list, then
 * shows the login page modally. HyperlinkSpan is an underlined blue span that opens its Url when
 * tapped.
 */
using GallaTra.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOffPage : ContentPage
    {
        public LogOffPage()
        {
            InitializeComponent();
        }
        
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            //Check stored username
            var username = await SecureStorage.GetAsync("userNameTea");
            // SecureStorage.GetAsync returns null when the key was never stored or has been
            // removed.
            if (username == null)
            {
                lblLogOffMsg.Text = "نام کاربری و کلمه عبور شما در سیستم ذخیره نشده";
                btnLogOff.IsEnabled = false;
                btnLogOff.TextColor = Color.Gray;
            }
        }

        private void BtnLogOff_Clicked(object sender, EventArgs e)
        {
            //delete stored username & password
            SecureStorage.Remove("userNameTea");
            SecureStorage.Remove("passTea");
            SecureStorage.Remove("latestMessageIdTea");
            //Clear values
            App._CurrentUser = null;
            App._teacherClasses.Clear();
            App._teacherClasses = null;
            // Taking this page off the navigation stack first keeps it from remaining beneath the
            // login page.
            this.Navigation.RemovePage(this);
            Navigation.PushModalAsync(new LoginPage(), true);
        }

        private void BtnExit_Clicked(object sender, EventArgs e)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }

    public class HyperlinkSpan : Span
    {
        public string Url { get; set; }

        public HyperlinkSpan()
        {
            this.TextDecorations = TextDecorations.Underline;
            this.TextColor = Color.Blue;
            this.FontFamily = "Arial";
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Command = new Command(async () =>
            {
                // Url is read at tap time, so it can be set after construction, for example from
                // XAML.
                await Launcher.OpenAsync(Url);
            });

            this.GestureRecognizers.Add(tapGestureRecognizer);

        }
    }
}
