/*
 * Loads the user's credit entries once per view model. On the first appearance it requests credits
 * with the session's user id and token, then adds the sharing and inviting entries that are not
 * null to Items.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Collections.ObjectModel;
	using Acr.UserDialogs;
	using Sellatix.Communication;
	using Sellatix.Communication.Services.Content;
	using XLabs.Forms.Mvvm;


	class PageCreditsViewModel : PageViewModel
	{

		public ObservableCollection<object> Items
		{
			get{ return items; }
			set{ items = value; }
		}
		ObservableCollection<object> items  = new ObservableCollection<object>();

		public override async void OnViewAppearing ()
		{	
			// Items doubles as the "already loaded" flag. If a load fails or returns neither
			// entry, Items stays empty and the next appearance tries again.
			if (Items.Count > 0) {
				return;						
			}

			try{
				IsBusy = true;
				var response = await App.Server.Execute<GetCreditsResponse>(new GetCreditsRequest(App.Server.Session.UserId, App.Server.Session.Token));
				if(response.HasError())
				{
					string strErr = "";
					foreach(var err in response.ListErrors())
					{
						// Each error's Value becomes one line; Trim drops the trailing newline
						// before the message is shown for 3000 ms.
						strErr += err.Value + "\n";
					}
					UserDialogs.Instance.ShowError(strErr.Trim(), 3000);
				}
				else
				{
					if(response.DataResponse.sharing != null)
						Items.Add(response.DataResponse.sharing);

					if(response.DataResponse.inviting != null)
						Items.Add(response.DataResponse.inviting);
				}

			}catch(Exception e){
				e.Report();
				UserDialogs.Instance.ShowError("Si è verificato un errore durante l'acquisizione dei dati", 3000);
			}finally{
				IsBusy = false;
			}
			base.OnViewAppearing ();
		}


		public void OnItemSelected(object selectedItem)
		{
		}

	}
}
