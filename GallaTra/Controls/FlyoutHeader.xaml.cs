/*
 * Code-behind for a XAML-compiled page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FlyoutHeader : ContentPage
	{
		public FlyoutHeader ()
		{
			InitializeComponent ();
		}
	}
}
