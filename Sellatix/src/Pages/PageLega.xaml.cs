/*
 * Opens a user profile page for the user tapped in the list, then clears the selection so the same
 * row can be tapped again.
 */
using Sellatix.Communication.Services.Groups;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages
{
    public partial class PageLega : BasePage
    {
		public PageLega()
		{
			InitializeComponent();
			MainList.ItemSelected += OnItemSelected;
		}

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
			// Clearing the selection below raises ItemSelected again with null, which this check
			// ignores.
			if (e.SelectedItem == null)
				return;
			
			((ListView)sender).SelectedItem = null;

			// The selected item is read as a GetDetailResponse.User. Its profile.fanta_id is used
			// for both UserId and PlayerId.
			App.ChangePage(
				XLabs.Forms.Mvvm.ViewFactory.CreatePage(typeof(PageUserProfileViewModel), (viewModel, page) => {
					((PageUserProfileViewModel)viewModel).UserId = (e.SelectedItem as GetDetailResponse.User).profile.fanta_id;
					((PageUserProfileViewModel)viewModel).PlayerId = (e.SelectedItem as GetDetailResponse.User).profile.fanta_id;
				}) as Page);
        }
	}
}
