/*
 * Lists news titles through the shared list-page base. ProvideData fetches the news array and
 * wraps each record in a DisplayItem, with the title as Display and the full record as Data.
 * OnItemSelected opens a news page for that record.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Threading.Tasks;
	using Sellatix.Communication.Services.Content;
	using XLabs.Forms.Mvvm;
	using Sellatix.Communication.Services;

	class PageNewsListViewModel : PageListViewViewModel
	{
		public override string Title { get { return "News"; } }
		public PageNewsListViewModel ()
		{
		}

		internal override void OnItemSelected (object selectedItem)
		{
			// The callback receives the new page's view model and gives it the selected record
			// before the page is passed to App.ChangePage.
			App.ChangePage(ViewFactory.CreatePage(typeof(PageNewsViewModel), (vm,p) => {
				var selected = (selectedItem as DisplayItem).Data as GetNewsResponse.DataResponseDefinition;
				var m = (vm as PageNewsViewModel);
				m.News = selected;
			}) as Xamarin.Forms.Page);
		}

		internal override async Task<DisplayItem[]> ProvideData () {
			var response = await App.Server.Execute<GetNewsResponse> (new GetNewsRequest (App.Server.Session.UserId, App.Server.Session.Token));
			if (response.HasError ()) {
				string strErr = "";
				foreach (var err in response.ListErrors()) {
					strErr += err.Value + "\n";
				}
				Acr.UserDialogs.UserDialogs.Instance.ShowError (strErr, 3000);
				// On errors the messages are shown first and an empty array, not null, is
				// returned, so the list simply stays empty.
				return new DisplayItem[] { };
			}

			var displayItems = new DisplayItem[response.DataResponse.Length];

			for (int i = 0; i < displayItems.Length; i++) {
				displayItems [i] = new DisplayItem () {
					Data = response.DataResponse [i],
					Display = response.DataResponse [i].title
				};
			}

			return displayItems;
		}
	}
}
