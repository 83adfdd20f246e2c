/*
 * Lists the teacher's classes and opens a per-class page from each row's buttons; each button's
 * CommandParameter carries the class id, which is converted to int and handed to the new page's
 * constructor.
 */
using GallaTra.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so coming back from a class page reloads the list; the
            // result is also stored in the shared App._teacherClasses field.
            App._teacherClasses = await ApiServices.TeacherClassesAsync2();
            lstClasses.ItemsSource = App._teacherClasses;
        }

        private void BtnClassWorks_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SetClassWorksPage(Convert.ToInt32(((Button)sender).CommandParameter)));
        }

        private void BtnGrades_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SetGradesPage(Convert.ToInt32(((Button)sender).CommandParameter)));
        }

        private void BtnSendFile_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SendFilePage(Convert.ToInt32(((Button)sender).CommandParameter), null));
        }

        private void BtnReceivedFiles_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ReceivedFilesPage(Convert.ToInt32(((Button)sender).CommandParameter)));
        }
    }
}
