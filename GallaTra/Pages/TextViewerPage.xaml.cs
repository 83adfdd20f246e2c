/*
 * Shows a text screen whose page title, heading and body are set from the three constructor
 * arguments.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextViewerPage : ContentPage
    {
        public TextViewerPage(string pageTitle, string textTitle, string body)
        {
            // This must run first, since lblTitle and lblBody exist only after it loads the XAML.
            InitializeComponent();
            this.Title = pageTitle;
            lblTitle.Text = textTitle;
            lblBody.Text = body;
        }
    }
}
