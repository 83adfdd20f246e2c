/*
 * Shows the installed app's version string on this page, refreshing the label each time the page
 * appears rather than once at construction.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace GallaTra.Pages
{
    public partial class AboutAppPage : ContentPage
    {
        public AboutAppPage()
        {
            InitializeComponent();
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
            lblAppVersion.Text = AppInfo.VersionString;
        }
	}
}
