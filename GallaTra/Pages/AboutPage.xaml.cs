/*
 * Loads a server-hosted about page into a web view and shows a busy indicator from the start of
 * each navigation until it finishes.
 */
using Xamarin.Forms;

namespace GallaTra.Pages
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();

            // The relative path is appended directly to the base URL, with no separator added
            // between them.
            WViewer.Source = App._BaseApiUrl + "Page/m/About";
        }

        private void WViewer_Navigating(object sender, WebNavigatingEventArgs e)
        {
            ActIndicator.IsRunning = true;
            ActIndicator.IsVisible = true;
        }

        private void WViewer_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ActIndicator.IsRunning = false;
            ActIndicator.IsVisible = false;
        }
    }
}
