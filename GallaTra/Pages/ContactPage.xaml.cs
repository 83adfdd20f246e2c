/*
 * Builds a contact screen at construction time from branch records fetched through ApiServices.
 * Each branch is laid out in the grdContacts grid as a framed header row, followed by one row per
 * contact entry. Buttons store either the branch coordinates or a dial number in CommandParameter.
 * The click handlers read that value back from the sender and pass it to the Xamarin.Essentials
 * map, dialer or SMS launchers, which show alert dialogs when they fail. A single row counter
 * keeps row definitions and placed children aligned as both are appended.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GallaTra.Models;
using GallaTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        /// <summary>
        /// Holds the fetched branch list; the constructor fills it only while it is still null,
        /// then iterates it to build the grid.
        /// </summary>
        public List<BranchesViewModel> branchesInfo;
        public ContactPage()
        {
            InitializeComponent();
            if (branchesInfo == null)
            {
                // Runs the async fetch on a thread-pool task and blocks the constructor on Result
                // until it completes, so the layout below is built from the full list.
                branchesInfo = Task.Run(async () => await ApiServices.GetBranchesInfoAsync()).Result;
            }

            grdContacts.RowSpacing = 15;

            // Starts at -1 so the first increment lands on row 0. Each branch takes one row plus
            // one per entry: a branch with two entries fills rows 0–2, and the next branch's frame
            // goes on row 3.
            int r = -1;
            foreach (var br in branchesInfo)
            {
                StackLayout slT = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

                slT.Children.Add(new Label
                {
                    Text = br.BranchAddress,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)Application.Current.Resources["text-smallmuted"]
                });

                // Stores the branch coordinates, converted to double, as the button's
                // CommandParameter so BtnMapGo_Clicked can read them back from the sender alone.
                Button btnMapGo = new Button
                {
                    Text = "مکان یابی",
                    HeightRequest = 35,
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    BackgroundColor = Color.FromHex("007bff"),
                    CommandParameter = new Location((double)br.LocationLatitude, (double)br.LocationLongitude)
                };
                btnMapGo.Clicked += BtnMapGo_Clicked;

                slT.Children.Add(btnMapGo);

                StackLayout slP = new StackLayout { Orientation = StackOrientation.Vertical };
                slP.Children.Add(new Label { Text = br.BranchTitle, Style = (Style)Application.Current.Resources["text-info"] });
                slP.Children.Add(slT);

                Frame frmB = new Frame { BorderColor = Color.FromHex("b8daff"), BackgroundColor = Color.FromHex("cce5ff"), Padding = 10, CornerRadius = 4, Content = slP };
                r++;
                // A row definition with auto height is added before each placement so the grid
                // sizes that row to its content.
                grdContacts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Left 0, right 4, top r, bottom r+1: the frame spans all four columns of one row.
                grdContacts.Children.Add(frmB, 0, 4, r, r + 1);

                foreach (var ph in br.BranchPhones)
                {
                    r++;
                    grdContacts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // Android resolves the font by file name plus family name, other platforms by
                    // the family name alone; the glyph chosen for each type is the same on both
                    // branches.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        if (ph.PhoneType == 1) //Phone
                            grdContacts.Children.Add(new Label { Text = "\uf87b", FontSize = 22, FontFamily = "FontAwesome5Solid.otf#Font Awesome 5 Free Solid" }, 0, r);
                        else if (ph.PhoneType == 2) //Fax
                            grdContacts.Children.Add(new Label { Text = "\uf1ac", FontSize = 22, FontFamily = "FontAwesome5Solid.otf#Font Awesome 5 Free Solid" }, 0, r);
                        else if (ph.PhoneType == 3) //Email
                            grdContacts.Children.Add(new Label { Text = "\uf199", FontSize = 22, FontFamily = "FontAwesome5Solid.otf#Font Awesome 5 Free Solid" }, 0, r);
                        else if (ph.PhoneType == 4) //Bale & SMS
                            grdContacts.Children.Add(new Label { Text = "\uf27a", FontSize = 22, FontFamily = "FontAwesome5Solid.otf#Font Awesome 5 Free Solid" }, 0, r);
                    }
                    else
                    {
                        if (ph.PhoneType == 1) //Phone
                            grdContacts.Children.Add(new Label { Text = "\uf87b", FontSize = 22, FontFamily = "FontAwesome5Solid" }, 0, r);
                        else if (ph.PhoneType == 2) //Fax
                            grdContacts.Children.Add(new Label { Text = "\uf1ac", FontSize = 22, FontFamily = "FontAwesome5Solid" }, 0, r);
                        else if (ph.PhoneType == 3) //Email
                            grdContacts.Children.Add(new Label { Text = "\uf199", FontSize = 22, FontFamily = "FontAwesome5Solid" }, 0, r);
                        else if (ph.PhoneType == 4) //Bale or SMS
                            grdContacts.Children.Add(new Label { Text = "\uf27a", FontSize = 22, FontFamily = "FontAwesome5Solid" }, 0, r);
                    }

                    // Entry rows use column 0 for the icon, 1 for the title, 2 for the text and 3
                    // for the button; email text spans columns 2–3 because it has no button. A
                    // type outside 1–4 still gets its row and this title, but no icon, text or
                    // button.
                    grdContacts.Children.Add(new Label { Text = ph.PhoneTitle }, 1, r);

                    if (ph.PhoneType == 1) //Phone
                    {
                        grdContacts.Children.Add(new Label { Text = ph.PhoneText }, 2, r);

                        // The button keeps PhoneCallNumber, which is separate from the displayed
                        // PhoneText, in CommandParameter; the negative top margin shifts it 9
                        // units up within its row.
                        Button btnCall = new Button
                        {
                            Text = "تماس",
                            HeightRequest = 35,
                            Padding = 0,
                            Margin = new Thickness(0, -9, 0, 0),
                            TextColor = Color.White,
                            BackgroundColor = Color.FromHex("28a745"),
                            CommandParameter = ph.PhoneCallNumber
                        };
                        btnCall.Clicked += BtnCall_Clicked;

                        grdContacts.Children.Add(btnCall, 3, r);
                    }
                    else if (ph.PhoneType == 2) //Fax
                        grdContacts.Children.Add(new Label { Text = ph.PhoneText }, 2, r);
                    else if (ph.PhoneType == 3) //Email
                        grdContacts.Children.Add(new Label { Text = ph.PhoneText }, 2, 4, r, r + 1);
                    else if (ph.PhoneType == 4) //Bale or SMS
                    {
                        grdContacts.Children.Add(new Label { Text = ph.PhoneText }, 2, r);

                        Button btnCall = new Button
                        {
                            Text = "پیامک",
                            HeightRequest = 35,
                            Padding = 0,
                            Margin = new Thickness(0, -9, 0, 0),
                            TextColor = Color.White,
                            BackgroundColor = Color.FromHex("fcb03d"),
                            CommandParameter = ph.PhoneCallNumber
                        };
                        // Same button pattern as the call entry, but the click goes to the SMS
                        // composer instead of the dialer.
                        btnCall.Clicked += BtnSMS_Clicked;

                        grdContacts.Children.Add(btnCall, 3, r);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the platform map app at the Location stored on the clicked button, with a fixed
        /// place label. An unsupported device and any other failure each show an alert, so no
        /// exception escapes the event handler.
        /// </summary>
        private async void BtnMapGo_Clicked(object sender, EventArgs e)
        {
            Location geoLocation = (Location)((Button)sender).CommandParameter;

            MapLaunchOptions options = new MapLaunchOptions { Name = "Evvomex Language Institute" };

            try
            {
                await Map.OpenAsync(geoLocation, options);
            }
            catch (FeatureNotSupportedException)
            {
                DisplayAlert("مکان یابی", "دستگاه شما از این قابلیت پشتیبانی نمیکند", "تایید");
            }
            catch (Exception ex)
            {
                DisplayAlert("خطای مکان یابی", ex.Message, "تایید");
            }
        }

        private void BtnCall_Clicked(object sender, EventArgs e)
        {
            // ToString on the stored parameter yields the number string handed to the dialer.
            string strTelNums = ((Button)sender).CommandParameter.ToString();

            PlacePhoneCall(strTelNums);
        }

        private void BtnSMS_Clicked(object sender, EventArgs e)
        {
            string strTelNums = ((Button)sender).CommandParameter.ToString();

            // Passes an empty body so the composer opens with only the recipient filled in.
            SendSms("", strTelNums);
        }

        /// <summary>
        /// Opens the system dialer with the number. A null number, a device without dialer support
        /// and any other error each produce their own alert.
        /// </summary>
        public async Task PlacePhoneCall(string number)
        {
            try
            {
                PhoneDialer.Open(number);
            }
            catch (ArgumentNullException)
            {
                await DisplayAlert("خطای شماره گیری", "شماره صحیح نمیباشد", "OK");
            }
            catch (FeatureNotSupportedException)
            {
                await DisplayAlert("خطای شماره گیری", "دستگاه شما از این قابلیت پشتیبانی نمیکند", "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("خطای شماره گیری", ex.Message, "OK");
            }
        }

        public async Task SendSms(string messageText, string recipient)
        {
            try
            {
                // The single recipient is wrapped in an array because SmsMessage takes a list of
                // recipients.
                await Sms.ComposeAsync(new SmsMessage(messageText, new[] { recipient }));
            }
            catch (FeatureNotSupportedException)
            {
                await DisplayAlert("خطای ارسال پیامک", "دستگاه شما از این قابلیت پشتیبانی نمیکند", "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("خطای ارسال پیامک", ex.Message, "OK");
            }
        }
    }
}
