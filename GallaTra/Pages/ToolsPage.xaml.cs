/*
 * Tool menu whose buttons push the dictionary page or the chat room class selection page onto the
 * navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolsPage : ContentPage
    {
        public ToolsPage()
        {
            InitializeComponent();
        }

        private void btnDictionary_Clicked(object sender, EventArgs e)
        {
            // PushAsync is not awaited, so the handler returns before navigation finishes.
            this.Navigation.PushAsync(new DictionaryPage());
        }

        private void BtnChatRoom_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PushAsync(new ChatRoomSelectClassPage());
        }
    }
}
