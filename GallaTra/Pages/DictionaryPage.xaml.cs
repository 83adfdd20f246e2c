/*
 * Shows a web-based English-to-Persian translator in the page's WebView, whose source is set once
 * when the page is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DictionaryPage : ContentPage
    {
        public DictionaryPage()
        {
            InitializeComponent();

            WViewer.Source = new UrlWebViewSource { Url = "https://translate.google.com/#view=home&op=translate&sl=en&tl=fa" };
        }
    }
}
