/*
 * Shell that binds to itself so XAML can use HelpCommand to open links, offers a jump to the home
 * route, and asks for confirmation before ending the process when back is pressed at the root.
 */
using GallaTra.Pages;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        /// <summary>
        /// A new Command is built on each read, and an invalid URL string makes the Uri constructor
        /// throw.
        /// </summary>
        public System.Windows.Input.ICommand HelpCommand => new Command<string>((url) =>
        {
            Device.OpenUri(new Uri(url));
        });

        public AppShell()
        {
            InitializeComponent();
            this.BindingContext = this;
        }

        public async Task gotoHomePage()
        {
            await Shell.Current.GoToAsync("//menu/home");
        }

        protected override bool OnBackButtonPressed()
        {
            if (Navigation.NavigationStack.Count == 1)
            {
                Device.BeginInvokeOnMainThread(async () => {
                    if (await DisplayAlert("خروج", "آیا میخواهید از نرم افزار خارج شوید؟", "بله", "خیر"))
                    {
                        Process.GetCurrentProcess().Kill();
                    }

                });
                // Returning true consumes the back press at once, because the dialog's answer only
                // arrives later on the main thread.
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
