/*
 * Shows a teacher the mail messages received in one class. The list is reloaded from the API each
 * time the page appears, after a successful delete, and on pull-to-refresh. ShowReceivedFiles
 * stores the result in _receivedMails, converts each date to Shamsi time, prefixes each file URL
 * with the API base, binds the list and resets the class's new-mail count. The button handlers
 * read the tapped row's CommandParameter to open the file, delete, show the body, or reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GallaTra.Models;
using GallaTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceivedFilesPage : ContentPage
    {
        #region Variables
        /// <summary>
        /// Holds the most recently loaded list so BtnShowBody_Clicked can look up a message by its
        /// id; each reload replaces it.
        /// </summary>
        private List<MailMessageViewModel> _receivedMails;

        private int _ClassId;

        #endregion Variables

        #region Functions
        public ReceivedFilesPage(int classId)
        {
            InitializeComponent();

            _ClassId = classId;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            activityind.IsVisible = true;

            await ShowReceivedFiles();

            activityind.IsVisible = false;
        }

        private async System.Threading.Tasks.Task ShowReceivedFiles()
        {
            // دریافت ایمیل های دریافتی در کلاس مورد نظر
            _receivedMails = await ApiServices.GetTeaReceivedMails(App._CurrentUser.UserId, _ClassId);

            // An empty result hides the list and shows the nothing-label, and the class's new-mail
            // counter is left unchanged in that case.
            if (_receivedMails.Count == 0)
            {
                lblNothing.IsVisible = true;
                lstReceivedFiles.IsVisible = false;
            }
            else
            {
                lblNothing.IsVisible = false;
                lstReceivedFiles.IsVisible = true;

                foreach (var msg in _receivedMails)
                {
                    msg.CreatedOnSh = PublicTools.MiladiToShamsiTime(msg.CreatedOn);
                    // The items are freshly fetched on every load, so the base URL is prepended
                    // only once to each.
                    msg.FileUrl = App._BaseApiUrl + msg.FileUrl;
                }

                // انبساط لیست و نمایش پیام ها
                lstReceivedFiles.ItemsSource = _receivedMails;
                
                // بروزرسانی تعداد پیامهای جدید
                var @class = App._teacherClasses.Single(cls => cls.ClassID == _ClassId);
                // Single above throws unless App._teacherClasses holds exactly one class with this
                // id.
                @class.NewReceivedMails = 0;
            }
        }

        #endregion Functions

        #region Events
        private async void BtnPlay_Clicked(object sender, EventArgs e)
        {
            // TryOpenAsync returns false when nothing can open the URL, and that result is
            // ignored.
            await Launcher.TryOpenAsync(((ImageButton)sender).CommandParameter.ToString());
        }

        private async void BtnDelete_Clicked(object sender, EventArgs e)
        {
            if (!await DisplayAlert("حذف", "آیا از حذف این ایمیل اطمینان دارید؟", "بله", "خیر"))
                return;

            // حذف ایمیل دریافتی از سمت دانشجو
            if (await ApiServices.DeleteTeaMailMessage(Convert.ToInt32(((ImageButton)sender).CommandParameter)))
            {
                // Reloads the whole list from the API instead of removing the row locally.
                await ShowReceivedFiles();
            }
            else
            {
                await DisplayAlert("خطا", "بروز خطا در هنگام حذف ایمیل","تایید");
            }

        }

        private async void RefreshV_Refreshing(object sender, EventArgs e)
        {
            await ShowReceivedFiles();

            // Stops the refresh spinner only after the reload finishes.
            refreshV.IsRefreshing = false;
        }

        private void BtnShowBody_Clicked(object sender, EventArgs e)
        {
            var btnShowBody = (ImageButton)sender;

            var messageId = Convert.ToInt32(btnShowBody.CommandParameter);
            // Throws if the id is missing from the last loaded list or appears in it more than
            // once.
            var selectedMessage = _receivedMails.Single(msg => msg.MailMessageId == messageId);

            Navigation.PushAsync(new TextViewerPage(selectedMessage.Subject, "متن توضیحات:", selectedMessage.Body));
        }

        private void BtnReply_Clicked(object sender, EventArgs e)
        {
            string receiverName = Convert.ToString(((ImageButton)sender).CommandParameter);
            // Here the CommandParameter carries the receiver's name, not a message id.
            Navigation.PushAsync(new SendFilePage(_ClassId, receiverName));
        }
        #endregion Events
    }
}
