/*
 * Fetches the standings with the session's user id and token and wraps each record in a
 * DisplayItem labelled by its Name. Selecting a row unwraps that record and builds the detail
 * page, handing over StandingId and Title in the creation callback before switching to it.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Threading.Tasks;
	using Sellatix.Communication;
	using Sellatix.Communication.Services.Standings;
	using XLabs.Forms.Mvvm;

	/// <summary>
	/// Lists standings; tapping one opens that standing's detail page.
	/// </summary>
	class PageClassificheViewModel : PageListViewViewModel
	{

		public override string Title { get { return "Classifiche"; } }
		public PageClassificheViewModel ()
		{
		}

		internal override void OnItemSelected (object selectedItem)
		{			
			App.ChangePage(ViewFactory.CreatePage(typeof(PageClassificaViewModel), (vm,p) => {
				// Data holds the standings record stored by ProvideData, so these casts match what
				// was wrapped there.
				var selected = (selectedItem as DisplayItem).Data as GetListResponse.DataDefinition;
				var m = (vm as PageClassificaViewModel);
				m.StandingId = selected.Id;
				m.Title = selected.Name;
				// Tipo receives the same Name value as Title.
				m.Tipo 		= selected.Name;
			}) as Xamarin.Forms.Page);
		}

		internal override async Task<DisplayItem[]> ProvideData () {
			var response = await App.Server.Execute<GetListResponse> (new GetListRequest (App.Server.Session.UserId, App.Server.Session.Token));
			// Any nonzero code counts as failure, and the message stays up for 3000 ms.
			if (response.Error.Code != 0) {
				Acr.UserDialogs.UserDialogs.Instance.ShowError (response.Error.Message, 3000);
				return new DisplayItem[0];
			}

			var displayItems = new DisplayItem[response.DataResponse.Length];

			for (int i = 0; i < displayItems.Length; i++) {
				displayItems [i] = new DisplayItem () {
					Data = response.DataResponse[i],
					Display = response.DataResponse[i].Name
				};
			}

			return displayItems;
		}
	}
}
