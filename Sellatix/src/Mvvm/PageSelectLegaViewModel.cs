/*
 * Lets the user pick a group from a list. ProvideData builds one DisplayItem per group, using the
 * group name as the label. Choosing an item stores the group id in SelectedGroupId and pops this
 * page off the navigation stack.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Threading.Tasks;
	using Sellatix.Communication.Services.Groups;
	using Sellatix.Communication.Services;
	using Xamarin.Forms;

	class PageSelectLegaViewModel: PageListViewViewModel
	{
		/// <summary>
		/// Stays null until an item is chosen, so a null value after the page closes means no group
		/// was picked.
		/// </summary>
		public int? SelectedGroupId { get; private set; }

		public override string Title { get { return "Seleziona lega"; } }

		public PageSelectLegaViewModel ()
		{
		}

		internal override void OnItemSelected (object selectedItem)
		{
			var selected = (selectedItem as DisplayItem).Data as GetGroupsListResponse.Group;
			SelectedGroupId = selected.id;
			Navigation.PopAsync (true);
		}

		internal override async Task<DisplayItem[]> ProvideData () {
			var response = await App.Server.Execute<GetGroupsListResponse> (new GetGroupsListRequest (App.Server.Session.UserId, App.Server.Session.Token));
			if (response.HasError ()) {
				string strErr = "";
				foreach (var err in response.ListErrors()) {
					strErr += err.Value + "\n";
				}
				Acr.UserDialogs.UserDialogs.Instance.ShowError (strErr.Trim(), 3000);
				return new DisplayItem[] { };
			}

			// The array is sized from count, so count must not exceed the number of entries in
			// groups or the loop below fails.
			var displayItems = new DisplayItem[response.DataResponse.count];

			for (int i = 0; i < displayItems.Length; i++) {
				displayItems [i] = new DisplayItem () {
					Data = response.DataResponse.groups [i],
					Display = response.DataResponse.groups[i].name 
				};
			}

			return displayItems;
		}
	}
}
