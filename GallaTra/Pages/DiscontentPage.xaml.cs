/*
 * Sends a message typed into the form to the server: the handler checks the fields in order,
 * showing an alert and stopping at the first problem, then builds a Discontent from the text boxes
 * and posts it through ApiServices.PostDiscontent.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscontentPage : ContentPage
    {
        public DiscontentPage()
        {
            InitializeComponent();
        }

        async void BtnSend_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtFName.Text) || string.IsNullOrWhiteSpace(txtLName.Text) ||
                string.IsNullOrWhiteSpace(txtPhone.Text) || string.IsNullOrWhiteSpace(txtDiscontentText.Text))
            {
                await DisplayAlert("خطا", "لطفاً نام، نام خانوادگی، موبایل و متن را وارد کنید", "تایید");
                return;
            }
            if (!PublicTools.IsMobileNumber(txtPhone.Text))
            {
                await DisplayAlert("خطا", "شماره موبایل صحیح نیست", "تایید");
                return;
            }
            // Email is optional: a blank box skips the format check, and its text is still sent as
            // it is.
            if (!string.IsNullOrWhiteSpace(txtEmail.Text) && !PublicTools.IsEmail(txtEmail.Text))
            {
                await DisplayAlert("خطا", "ایمیل صحیح نیست", "تایید");
                return;
            }

            // CreatedOn takes the device's local clock.
            var discontent = new Discontent()
            {
                CreatedOn = DateTime.Now,
                FName = txtFName.Text,
                LName = txtLName.Text,
                Phone = txtPhone.Text,
                Email = txtEmail.Text,
                DiscontentText = txtDiscontentText.Text
            };

            // The boxes are cleared only after a successful post, so a failed send keeps what the
            // user typed for another try.
            if (await ApiServices.PostDiscontent(discontent))
            {
                await DisplayAlert("ارسال شد", "انتقاد یا پیشنهاد شما با موفقیت ثبت شد", "تایید");
                txtFName.Text = "";
                txtLName.Text = "";
                txtPhone.Text = "";
                txtEmail.Text = "";
                txtDiscontentText.Text = "";
            }
            else
            {
                await DisplayAlert("خطا", "متاسفانه در هنگام ارسال خطایی رخ داده است", "تایید");
            }
        }
    }
}
