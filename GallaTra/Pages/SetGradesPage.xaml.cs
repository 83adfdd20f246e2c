/*
 * Lets the user pick main grades or a sundry score type for a class, then opens the matching
 * grade-entry page. The constructor waits for the sundry score types from the API and fills their
 * picker. The grade-type picker shows the sundry panels, and the OK button checks the maximum
 * score before navigating.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetGradesPage : ContentPage
    {
        private int _ClassId;
        public SetGradesPage(int classId)
        {
            InitializeComponent();

            _ClassId = classId;

            pkGradesType.SelectedIndex = 0;

            // Waits for the API result here, so the picker is filled before the constructor
            // returns.
            var list = System.Threading.Tasks.Task.Run(async () =>
            {
                return await ApiServices.GetSundryScoreTypesAsync();
            }).Result;

            pkSundryScores.ItemsSource = list;
            pkSundryScores.ItemDisplayBinding = new Binding("value");
            pkSundryScores.SelectedIndex = 0;
        }

        private void PkGradesType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both panels show only at index 1, the sundry-score choice.
            panelSundryScore.IsVisible = pkGradesType.SelectedIndex == 1;
            panelMaxScore.IsVisible = pkGradesType.SelectedIndex == 1;
        }

        private void BtnOK_Clicked(object sender, EventArgs e)
        {
            if (pkGradesType.SelectedIndex == 0)
            {
                Navigation.PushAsync(new SetMainGradesPage(_ClassId));
            }
            else
            {
                // Empty or non-numeric input, such as "abc", shows an alert and stays on this
                // page.
                if (string.IsNullOrEmpty(txtMaxScore.Text) || !int.TryParse(txtMaxScore.Text, out int maxScore))
                {
                    DisplayAlert("خطا", "لطفاً حداکثر نمره را مشخص کنید", "تایید");
                }
                else
                {
                    // The selected item is cast to SimpleKeyValue, and its key and value go to the
                    // sundry page with the parsed maximum.
                    int key = ((SimpleKeyValue)pkSundryScores.SelectedItem).key;
                    string value = ((SimpleKeyValue)pkSundryScores.SelectedItem).value;
                    Navigation.PushAsync(new SetSundryGradesPage(_ClassId, key, maxScore, value));
                }
            }
        }
    }
}
