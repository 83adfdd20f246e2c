/*
 * Lets the current user, as teacher, pick a term, a student sex index and one of their classes,
 * then lists that class's students and opens a GradesPage for a chosen one. The constructor fills
 * the term picker with the latest terms (count 5). CreateClassItems reloads the class picker from
 * the sex and term selections, and a class selection loads its students into _classStudents, which
 * BtnKarnameh_Clicked later searches. Each API call runs on a pool thread, and reading its Result
 * blocks the caller until it returns.
 */
using GallaTra.Models;
using GallaTra.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GallaTra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClassGradesPage : ContentPage
    {
        /// <summary>
        /// Set only in PkClasses_SelectedIndexChanged, so it is null until a class has been
        /// selected.
        /// </summary>
        List<StudentSimpleInfoViewModel> _classStudents;

        public ClassGradesPage()
        {
            InitializeComponent();

            // While IsBusy is true, CreateClassItems returns at once, so picker changes made
            // during setup skip the class load until the explicit call at the end.
            IsBusy = true;
            pkStSex.SelectedIndex = 0;

            var terms = Task.Run(async () => await ApiServices.GetLatestTerms(count: 5)).Result;

            pkTerm.ItemsSource = terms;
            pkTerm.ItemDisplayBinding = new Binding("value");

            pkTerm.SelectedIndex = 0;

            IsBusy = false;

            CreateClassItems();
        }

        void CreateClassItems()
        {
            if (IsBusy) return;

            int BoysGirls = pkStSex.SelectedIndex;

            // Throws if pkTerm has no selected item, for example when the term list came back
            // empty.
            int TermId = ((SimpleKeyValue)pkTerm.SelectedItem).key;


            var classes = Task.Run(async () =>
                await ApiServices.GetClassCodesConAsync(BoysGirls: BoysGirls, TermId: TermId, TeacherId: App._CurrentUser.UserId)
            ).Result;

            if (classes.Count == 0)
            {
                pkClasses.IsEnabled = false;
                pkClasses.Title = "هیچ موردی وجود ندارد";

                lstStudents.IsVisible = false;
            }
            else
            {
                pkClasses.IsEnabled = true;
                pkClasses.Title = "";
                pkClasses.ItemsSource = classes;
                pkClasses.ItemDisplayBinding = new Binding("value");

                // Selecting the first class lets PkClasses_SelectedIndexChanged load its students.
                pkClasses.SelectedIndex = 0;

                lstStudents.IsVisible = true;
            }
        }

        void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            CreateClassItems();
        }

        //Karnameh ----------
        private void BtnKarnameh_Clicked(object sender, EventArgs e)
        {
            int classId = ((SimpleKeyValue)pkClasses.SelectedItem).key;

            var studentId = Convert.ToInt32(((Button)sender).CommandParameter);

            // Single throws unless exactly one loaded student has this id.
            StudentSimpleInfoViewModel student = _classStudents.Single(st => st.StudentId == studentId);

            Navigation.PushAsync(new GradesPage(classId: classId, student: student));
        }

        private void PkClasses_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When no class is chosen, the previous student list stays in place.
            if (pkClasses.SelectedItem != null)
            {
                int classId = ((SimpleKeyValue)pkClasses.SelectedItem).key;

                _classStudents = Task.Run(async () =>
                        await ApiServices.GetClassStudentsAsync(ClassId: classId)
                    ).Result;

                lstStudents.ItemsSource = _classStudents;
            }

        }
    }


}
