/*
 * Fetches the app's messages from the API and rebuilds the stkMessages layout with one tinted card
 * per message, showing its title, body, sender name and created date. Any text starting with
 * "http" in a message body becomes a tappable hyperlink span. Both OnAppearing and the
 * pull-to-refresh handler run ShowMessages, and after each load the ID of the first returned
 * message is written to SecureStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ContentPage
    {
        /// <summary>
        /// Holds the most recently fetched messages; ShowMessages replaces it on every call.
        /// </summary>
        List<GallaTra.Models.AppMessageViewModel> msgList;
        public MessagesPage()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ShowMessages();
        }
        async Task ShowMessages()
        {
            msgList = await Services.ApiServices.GetAppMessagesAsync();
            // Existing cards are cleared first, so repeated appearances or refreshes don't stack
            // duplicate cards.
            stkMessages.Children.Clear();
            for (int i = 0; i < msgList.Count; i++)
            {
                StackLayout slMain = new StackLayout();

                Frame frm = new Frame()
                {
                    Margin = new Thickness(0,3),
                    Padding = new Thickness(10),
                    BackgroundColor = Color.FromHex("d1ecf1"),
                    BorderColor = Color.FromHex("bee5eb"),
                    HasShadow = true,
                    CornerRadius = 4,
                };
                slMain.Children.Add(frm);
                StackLayout sl = new StackLayout() { Orientation = StackOrientation.Vertical };
                frm.Content = sl;
                var lblMessageTitle = new Label { Text = msgList[i].MessageTitle, TextColor = Color.FromHex("0c5460") };
                var lblMessage = new Label { TextColor = Color.FromHex("383d41") };
                // A space is put before each CRLF and at the very end so that every URL is ended
                // by a space. This keeps a line break out of the link, and it lets a URL at the
                // end of the text be found by the space search below.
                msgList[i].MessageText = msgList[i].MessageText.Replace("\r\n", " \r\n") + " ";
                if (msgList[i].MessageText.Contains("http"))
                {
                    var formattedString = new FormattedString();
                    lblMessage.FormattedText = formattedString;
                    int pos = 0;
                    int max = msgList[i].MessageText.Length;

                    int begin = msgList[i].MessageText.IndexOf("http", pos);
                    while (begin >= 0)
                    {
                        var span = new Span() { Text = msgList[i].MessageText.Substring(pos, begin - pos) };
                        formattedString.Spans.Add(span);

                        int end = msgList[i].MessageText.IndexOf(" ", begin);
                        // With the trailing space added above, a following space is normally
                        // found. This fallback takes the URL to the end of the text.
                        if (end == -1) { end = max; }
                        var url = msgList[i].MessageText.Substring(begin, end - begin);

                        var hyperspan = new HyperlinkSpan() { Text = url, Url = url };
                        formattedString.Spans.Add(hyperspan);

                        // Skipping one character drops the space that ended the URL, so that space
                        // is not shown in the label.
                        pos = end + 1;
                        begin = msgList[i].MessageText.IndexOf("http", pos);
                    }
                    if (pos < max)
                    {
                        var span = new Span() { Text = msgList[i].MessageText.Substring(pos, max - pos) };
                        formattedString.Spans.Add(span);
                    }
                }
                else
                {
                    lblMessage.Text = msgList[i].MessageText;
                }
                sl.Children.Add(lblMessageTitle);
                sl.Children.Add(lblMessage);

                StackLayout slMore = new StackLayout() { Orientation = StackOrientation.Horizontal };
                Label lblFormName = new Label() { Text = msgList[i].SenderName, StyleId = "text-smallmuted", FontSize = 12, HorizontalOptions = LayoutOptions.StartAndExpand };
                Label lblCreatedDate = new Label() { Text = msgList[i].CreatedOnSh, StyleId = "text-smallmuted", FontSize = 12, FlowDirection = FlowDirection.LeftToRight, HorizontalTextAlignment = TextAlignment.Start };
                slMore.Children.Add(lblFormName);
                slMore.Children.Add(lblCreatedDate);
                sl.Children.Add(slMore);
                stkMessages.Children.Add(slMain);
            }
            // The ID of the item at index 0 is stored under "latestMessageIdTea". Nothing is
            // stored when the list is empty.
            if (msgList.Count > 0)
                await SecureStorage.SetAsync("latestMessageIdTea", msgList[0].AppMessageID.ToString());
        }

        /// <summary>
        /// Pull-to-refresh handler. The spinner is turned off only after the reload has finished.
        /// </summary>
        private async void RefreshV_Refreshing(object sender, EventArgs e)
        {
            msgList?.Clear();
            msgList = null;
            await ShowMessages();
            RefreshV.IsRefreshing = false;
        }
    }
}
