/*
 * Code-behind for a standings list page: picking a row opens that player's profile page through
 * ViewFactory, and appearing rows are passed to the page's view model.
 */
using Sellatix.Mvvm;
using XLabs.Forms.Mvvm;
using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageClassifica : BasePage
    {
        public PageClassifica()
        {
            InitializeComponent();
            MainList.ItemSelected += OnItemSelected;
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises ItemSelected again with null, and this guard
            // stops that second call from navigating.
            if(e.SelectedItem == null)
            {
                return;
            }
            (sender as ListView).SelectedItem = null;
            // The callback sets both UserId and PlayerId to the selected row's Player.Id.
            App.ChangePage(ViewFactory.CreatePage(typeof(PageUserProfileViewModel), (viewModel, page) =>
    		{
                (viewModel as PageUserProfileViewModel).UserId = (e.SelectedItem as Communication.Services.Standings.GetDetailResponse.DataDefinition).Player.Id;

                (viewModel as PageUserProfileViewModel).PlayerId = (e.SelectedItem as Communication.Services.Standings.GetDetailResponse.DataDefinition).Player.Id;
    		}) as Page);
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            (BindingContext as PageClassificaViewModel).OnItemAppearing(e.Item);
        }
   }
}
