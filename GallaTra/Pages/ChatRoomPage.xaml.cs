using GallaTra.Models;
using GallaTra.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatRoomPage : ContentPage
    {
        ObservableCollection<Chat> _ChatList;
        private Int32 _ClassId;
        /// <summary>
        /// Id of the newest message shown. It is passed with the class id on every poll and starts
        /// at 0 for the first load.
        /// </summary>
        private Int64 _latestChatId;

        public ChatRoomPage(Int32 classId)
        {
            InitializeComponent();
            _ClassId = classId;

            /*
            Reset New Message Flag for this class */

            var tc = App._teacherClasses.Single(classInfoViewModel => classInfoViewModel.ClassID == classId);
            this.Title = "کلاس " + tc.ClassCode + " ، " + tc.BranchTitle + " ، " + tc.ClassType;
            /*
                Define ListView */
            _latestChatId = 0;
            _ChatList = new ObservableCollection<Chat>();
            lstChat.ItemsSource = _ChatList;

            /*
            First Time load */
            RefreshChatList();
            // The first load has only been started here; the class badge is cleared without
            // waiting for it.
            tc.NewChatMsgs = 0;

            /*
            Define Timer for check new chat msg
            void Start(TimeSpan interval, Func<bool> callback) */
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                RefreshChatList();
                /*
                True for automatically restart timer
                False for stop, once the page has left the navigation */
                return Parent != null;
            });
        }
        private async void RefreshChatList()
        {
            // Runs on the UI thread from the constructor, the timer and a send without waiting
            // for the server; a failed request is left to the next tick. Replies can overlap, so
            // messages at or below the cursor are already shown and skipped.
            List<Chat> result = null;
            try
            {
                result = await ApiServices.GetChatMsgs(_ClassId, _latestChatId);
            }
            catch
            {
            }
            if (result != null && result.Count > 0)
            {
                foreach (Chat chatMsg in result.Where(chat => chat.ChatId > _latestChatId))
                {
                    // Ownership is decided only by TeacherId matching the signed-in user. The hex
                    // strings are bound to the Label and Frame colours.
                    if (chatMsg.TeacherId == App._CurrentUser.UserId)
                    { /* TEACHER */
                        chatMsg.TextColor = "#155724";
                        chatMsg.BackgroundColor = "#d4edda";
                        chatMsg.BorderColor = "#c3e6cb";
                    }
                    else
                    { /* STUDENT */
                        chatMsg.TextColor = "#0c5460";
                        chatMsg.BackgroundColor = "#d1ecf1";
                        chatMsg.BorderColor = "#bee5eb";
                    }
                    _ChatList.Add(chatMsg);
                }
                // Because result was non-empty and appended in order, the list's last item is the
                // newest message just received.
                var lastchat = _ChatList[_ChatList.Count - 1];
                this.lstChat.ScrollTo(_ChatList.Count - 1, -1, ScrollToPosition.MakeVisible, true);
                // The cursor moves only when messages arrived, so an empty reply repeats the same
                // request next second.
                _latestChatId = lastchat.ChatId;
            }
        }
        async void BtnSend_Clicked(System.Object sender, System.EventArgs e)
        {
            /*
                Check Is Message have body */
            if (String.IsNullOrWhiteSpace(txtMsg.Text))
            {
                return;
            }
            var newMsg = new Chat
            {
                ClassId = _ClassId,
                ChatMsg = txtMsg.Text,
                StudentId = 0,
                TeacherId = Convert.ToInt16(App._CurrentUser.UserId),
                SenderName = App._CurrentUser.FullName,
                SendDate = DateTime.Now
            };

            // A sent message is not added locally. The refresh below fetches it, so it appears
            // once and the cursor advances past it. The button is off until the server call
            // finishes, and a call that throws counts as failed.
            if (await PublicTools.CallServerAsync(btnSend, () => ApiServices.SetChatMsg(newMsg)))
            {
                /*
                    Clear Chat Message */
                txtMsg.Text = "";
                /*
                    Reload Chat */
                RefreshChatList();
            }
            else
            {
                DisplayAlert("خطا", "متاسفانه در هنگام ارسال خطایی رخ داده است", "تایید");
            }
        }
        void BtnSpeech_Clicked(System.Object sender, System.EventArgs e)
        {
            /*
            Speech Text */
            TextToSpeech.SpeakAsync(((ImageButton)sender).CommandParameter.ToString());
        }
    }
}
