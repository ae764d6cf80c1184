/*
 * Fetches the user's groups with the session credentials and wraps each one in a DisplayItem
 * labelled by its name. Selecting a row unwraps that group and opens the members page through the
 * factory callback, which passes the group's id and name.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Threading.Tasks;
	using Sellatix.Communication.Services.Groups;
	using XLabs.Forms.Mvvm;
	using Sellatix.Communication.Services;

	/// <summary>
	/// Lists leagues; tapping one opens its members page.
	/// </summary>
	class PageLegheViewModel : PageListViewViewModel
	{
		public override string Title { get { return "Leghe"; } }
		public PageLegheViewModel ()
		{
		}

		internal override void OnItemSelected (object selectedItem)
		{
			// GroupId and Title are set during page creation, before the page appears and loads
			// its members.
			App.ChangePage(ViewFactory.CreatePage(typeof(PageLegaViewModel), (vm,p) => {
				var selected = (selectedItem as DisplayItem).Data as GetGroupsListResponse.Group;
				var m = (vm as PageLegaViewModel);
				m.GroupId = selected.id;
				m.Title = selected.name;
			}) as Xamarin.Forms.Page);
		}

		internal override async Task<DisplayItem[]> ProvideData () {
			var response = await App.Server.Execute<GetGroupsListResponse> (new GetGroupsListRequest (App.Server.Session.UserId, App.Server.Session.Token));
			// Messages are joined with newlines and trimmed, so errors "A" and "B" show as "A\nB".
			// Returning the empty array leaves the list blank.
			if (response.HasError ()) {
				string strErr = "";
				foreach (var err in response.ListErrors()) {
					strErr += err.Value + "\n";
				}
				Acr.UserDialogs.UserDialogs.Instance.ShowError (strErr.Trim(), 3000);
				return new DisplayItem[0];
			}

			// The array is sized from groups.Count, so every index read below exists.
			var displayItems = new DisplayItem[response.DataResponse.groups.Count];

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
