/*
 * A Xamarin.Forms page for writing a message to one student of a class, or to the whole class
 * through a placeholder entry with StudentId 0, with an optional file of up to 5 MB, and for
 * listing the messages already sent. OnAppearing loads the class's students into the picker,
 * preselects the one whose name matches the constructor argument, and then loads the sent list.
 * The picked file stays in _File from btnPick_Clicked until BtnSend_Clicked, which validates the
 * input, resizes images, posts through ApiServices and refreshes the list. The delete and
 * show-body handlers also work from the list held in _sentMails.
 */
using Plugin.FilePicker.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FileInfo = System.IO.FileInfo;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFilePage : ContentPage
    {
        /// <summary>
        /// Holds the picked file until a send succeeds or the size check rejects it; null means no
        /// attachment.
        /// </summary>
        FileData _File;
        int _ClassId;
        private string _ReceiverName;

        /// <summary>
        /// Replaced on every ShowSentFiles call, and BtnShowBody_Clicked looks messages up here by
        /// id.
        /// </summary>
        List<Models.MailMessageViewModel> _sentMails;
        public SendFilePage(int classId, string receiverName)
        {
            InitializeComponent();
            _ClassId = classId;
            _ReceiverName = receiverName;
            // SingleOrDefault throws if two classes share the id, and when none matches the title
            // is left unchanged.
            var cl = App._teacherClasses.SingleOrDefault(c => c.ClassID == _ClassId);
            if (cl != null)
                this.Title = "ارسال ایمیل " + cl.ClassCode;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            var students = await Services.ApiServices.GetClassStudentsAsync(_ClassId);
            // The placeholder entry is put first so it is the fallback selection, and its id of 0
            // is sent as ReceiverId when it is chosen.
            students.Insert(0, new Models.StudentSimpleInfoViewModel() { StudentId=0 ,StudentCode="0", StudentName = "همه دانشجویان کلاس" });

            pkReceivers.ItemsSource = students;
            pkReceivers.ItemDisplayBinding = new Binding("StudentName");
            // Matching is by display name, so an empty or unknown name selects index 0, while
            // duplicate names make SingleOrDefault throw.
            var receiver = students.SingleOrDefault(st => st.StudentName == _ReceiverName);
            if (receiver!=null)
            {
                pkReceivers.SelectedIndex = students.IndexOf(receiver);
            }
            else
            {
                pkReceivers.SelectedIndex = 0;
            }               

            // OnAppearing runs each time the page reappears, for example after returning from
            // TextViewerPage, so the students and the sent list are reloaded each time.
            await ShowSentFiles();
        }

        private async Task ShowSentFiles()
        {
            activityind.IsVisible = true;
            _sentMails = await Services.ApiServices.GetTeaSentMails(App._CurrentUser.UserId, _ClassId);
            activityind.IsVisible = false;
            // With no sent messages the label and list are hidden, and the previous ItemsSource is
            // left as it was.
            if (_sentMails.Count == 0)
            {
                lblFilesList.IsVisible = false;
                lstSentFiles.IsVisible = false;
                return;
            }

            lblFilesList.IsVisible = true;
            lstSentFiles.IsVisible = true;

            foreach (var mail in _sentMails)
            {
                // Each mail gets a Shamsi-formatted date, and its relative FileUrl gets the API
                // base as a prefix, so "/files/a.pdf" becomes the base URL followed by
                // "/files/a.pdf".
                mail.CreatedOnSh = PublicTools.MiladiToShamsiTime(mail.CreatedOn);
                mail.FileUrl = App._BaseApiUrl + mail.FileUrl;
            }

            lstSentFiles.ItemsSource = _sentMails;
        }

        private async void btnPick_Clicked(object sender, EventArgs e)
        {
            _File = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
            if (_File != null)
            {
                // The limit is 5*1024*1024 = 5,242,880 bytes; a file of 5,242,881 bytes is
                // rejected and the selection is cleared.
                if (_File.DataArray.Count() <= 5*1024*1024)
                {
                    lblFileName.Text = _File.FileName;
                }
                else
                {
                    await DisplayAlert("خطا", "فایل انتخاب شده نمیتواند بیش از 5 مگابایت باشد", "تایید");
                    this.lblFileName.Text = "فایلی انتخاب نشده (اختیاری)";
                    _File.FileName = "";
                    _File.Dispose();
                    _File = null;
                }
            }
        }

        private async void BtnSend_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSubject.Text))
            {
                await DisplayAlert("خطا", "لطفاً عنوان را مشخص کنید", "تایید");
                return;
            }
            if (txtSubject.Text.Length < 5)
            {
                await DisplayAlert("خطا", "عنوان باید حداقل 5 حرف داشته باشد", "تایید");
                return;
            }

            // A message needs either an attachment or a body of at least 10 characters; when a
            // file is attached, the body may be empty.
            if (_File == null)
            {
                if (string.IsNullOrEmpty(txtBody.Text) || txtBody.Text.Length < 10)
                {
                    await DisplayAlert("خطا", "ایمیل ارسالی باید شامل فایل یا متن حداقل 10 حرفی باشد", "تایید");
                    return;
                }
            }

            byte[] ImageBytes = null;
            if (_File != null)
            {
                // The extension check ignores case. Images go through ResizeImageByService with
                // 1200x1200 bounds and are renamed to .jpg, so "Photo.PNG" becomes "photo.jpg",
                // while other files are sent unchanged.
                if (_File.FileName.ToLower().EndsWith(".jpg") || _File.FileName.ToLower().EndsWith(".jpeg") || _File.FileName.ToLower().EndsWith(".png"))
                {
                    ImageBytes = PublicTools.ResizeImageByService(_File.DataArray, 1200, 1200, _File.FilePath);
                    this._File.FileName = this._File.FileName.ToLower();
                    this._File.FileName = this._File.FileName.Replace(".png",".jpg").Replace(".jpeg",".jpg");
                }
                else
                {
                    ImageBytes = _File.DataArray;
                }
            }                           

            // ReceiverId comes from the picker selection, where 0 stands for the whole-class
            // entry.
            var mail = new Models.MailMessage()
            {                
                DataBytes = _File == null ? null : ImageBytes,
                FileName = _File == null ? "" : _File.FileName,
                Subject = txtSubject.Text,
                Body = txtBody.Text,
                SenderId = App._CurrentUser.UserId,
                ClassId = _ClassId,
                ReceiverId = ((Models.StudentSimpleInfoViewModel)pkReceivers.SelectedItem).StudentId
            };

            try
            {
                activityind.IsVisible = true;
                var result = await Services.ApiServices.SendTeaMail(mail);
                activityind.IsVisible = false;

                // The fields and file are cleared only on success, so after a failed send the
                // input stays for a retry.
                if (result)
                {
                    await DisplayAlert("ارسال شد", "ایمیل با موفقیت ارسال شد", "تایید");
                    txtSubject.Text = "";
                    txtBody.Text = "";
                    lblFileName.Text = "فایلی انتخاب نشده (اختیاری)";
                    if (_File!=null)
                    {
                        _File.Dispose();
                        _File = null;
                    }
                    await ShowSentFiles();
                }
                else
                {
                    await DisplayAlert("خطا", "ایمیل ارسال نشد", "تایید");
                }
            }
            catch (Exception ex)
            {
                // Hides the spinner that the try block leaves visible when SendTeaMail throws.
                activityind.IsVisible = false;
                await DisplayAlert("خطا", ex.Message, "تایید");
            }
        }

        private async void BtnPlay_Clicked(object sender, EventArgs e)
        {
            // CommandParameter holds the absolute FileUrl built in ShowSentFiles, and TryOpenAsync
            // passes it to the system handler.
            await Launcher.TryOpenAsync(((ImageButton)sender).CommandParameter.ToString()).ConfigureAwait(false);
        }

        private async void BtnDelete_Clicked(object sender, EventArgs e)
        {
            // CommandParameter carries the message id, and the list is reloaded only after the
            // server confirms the deletion.
            var messageId = Convert.ToInt32(((ImageButton)sender).CommandParameter);
            if (await DisplayAlert("حذف", "آیا از حذف این ایمیل ارسال شده اطمینان دارید؟", "بله", "خیر"))
            {
                if (await Services.ApiServices.DeleteTeaMailMessage(messageId))
                {
                    await ShowSentFiles();
                }
                else
                {
                    await DisplayAlert("خطا", "بروز خطا در هنگام حذف ایمیل", "تایید");
                }
            }
                
        }

        private void BtnShowBody_Clicked(object sender, EventArgs e)
        {
            ImageButton button = (ImageButton)sender;
            int messageId = Convert.ToInt32(button.CommandParameter);
            // Single throws if the id is not in _sentMails.
            var currentMail = _sentMails.Single(msg => msg.MailMessageId == messageId);
            var title = "ارسال شده به: " + currentMail.SenderName + "\r\n" +
                "متن توضیحات:";

            // The title joins SenderName with fixed text, and PushAsync is not awaited.
            this.Navigation.PushAsync(new TextViewerPage(currentMail.Subject, title, currentMail.Body));
        }
    }
}
