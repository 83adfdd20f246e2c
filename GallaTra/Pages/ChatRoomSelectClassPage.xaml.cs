/*
 * Shows the teacher's unfinished classes and opens a chat room for the class whose button is
 * tapped. The list is rebuilt each time the page appears, and each button carries its class ID in
 * its CommandParameter.
 */
using GallaTra.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatRoomSelectClassPage : ContentPage
    {
        public ChatRoomSelectClassPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The list is filled on each appearance, so classes finished elsewhere drop out on
            // return.
            List<ClassInfoViewModel> newClasses = new List<ClassInfoViewModel>();
            foreach (ClassInfoViewModel cls in App._teacherClasses)
            {
                if (cls.IsFinished == false)
                {
                    newClasses.Add(cls);
                }
            }
            lstClasses.ItemsSource = newClasses;
        }

        private void BtnChat_Clicked(object sender, EventArgs e)
        {
            int classID = Convert.ToInt32(((Button)sender).CommandParameter);

            // The push is not awaited.
            Navigation.PushAsync(new ChatRoomPage(classID), true);
        }
    }
}
