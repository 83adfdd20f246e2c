/*
 * Shows the news of one category fetched from the server and opens a chosen item as a web page;
 * the three subclasses at the end fix the category id to 1, 2 or 3.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : ContentPage
    {
        private int _CategoryId;
        private List<SimpleEvvomexNew> _News;

        public NewsPage(int categoryId)
        {
            InitializeComponent();
            _CategoryId = categoryId;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Refetched on every appearance; _News keeps the list so the click handler can find
            // the tapped item.
            _News = await ApiServices.GetCategoryNews(_CategoryId);
            lstNews.ItemsSource = _News;
        }

        private void BtnShowNews_Clicked(object sender, EventArgs e)
        {
            // Equals compares NewsId with the boxed CommandParameter, so the parameter must hold a
            // value of the same type; no match, or more than one, makes Single throw.
            var news = _News.Single(n => n.NewsId.Equals(((Button)sender).CommandParameter));
            Navigation.PushAsync(new WebViewerPage(App._BaseApiUrl + "Page/m/News/" + news.NewsId, news.NewsTitle));
        }
    }

    public class NewsNotifyPage : NewsPage { public NewsNotifyPage() : base(1) { } }

    public class NewsClassesPage : NewsPage { public NewsClassesPage() : base(2) { } }

    public class NewsEvvomexPage : NewsPage { public NewsEvvomexPage() : base(3) { } }
}
