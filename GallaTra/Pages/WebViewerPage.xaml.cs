/*
 * Page that loads a given URL into a WebView and shows an activity indicator while a navigation is
 * in progress, titled with the passed text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewerPage : ContentPage
    {
        public WebViewerPage(string pageUrl, string pageTitle)
        {
            InitializeComponent();

            // The string converts implicitly to a URL web view source.
            WViewer.Source = pageUrl;
            Title = pageTitle;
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
