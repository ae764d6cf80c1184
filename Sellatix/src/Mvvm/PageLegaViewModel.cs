/*
 * Shows the members of one group. Every appearance fetches the group detail for GroupId with the
 * session credentials. It then either replaces Items with the returned users or shows an error
 * dialog when the response is null or carries errors.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Collections.ObjectModel;
	using Sellatix.Communication;
	using Sellatix.Communication.Services;
	using Sellatix.Communication.Services.Groups;
	using XLabs.Forms.Mvvm;
	using Xamarin.Forms;
	using Acr.UserDialogs;
	using Newtonsoft.Json;

	class PageLegaViewModel : PageViewModel
	{
		public ObservableCollection<object> Items
		{
			get{ return _items; }
			set{
				SetProperty (ref _items, value, "Items");
			}
		}
		ObservableCollection<object> _items = new ObservableCollection<object> ();

		/// <summary>
		/// Must be set before the page appears, because it is the group id sent in the detail
		/// request.
		/// </summary>
		public int GroupId { get; set; }

		public int MyPosition
		{
			get{ return 0; }
		}


		string _title;
		public string Title
		{
			get{ return _title; }
			set{ SetProperty (ref _title, value, "Title"); }
		}


		public PageLegaViewModel ()
		{
		}


		public override async void OnViewAppearing ()
		{
			base.OnViewAppearing ();
			var response = await App.Server.Execute<GetDetailResponse>(new GetDetailRequest(App.Server.Session.UserId, App.Server.Session.Token, GroupId));
			if (response == null) {
				UserDialogs.Instance.ShowError ("Si è verificato un errore durante\nl'acquisizione dei dati dal server.", 3000);
			} else if (response.HasError ()) {
				string strErr = "";
				foreach(var err in response.ListErrors())
				{
					strErr += err.Value + "\n";
				}
				UserDialogs.Instance.ShowError (strErr.Trim (), 3000);
			} 
			else
			{				
				// Clearing first stops repeated appearances from duplicating users. The same Items
				// instance is kept, so bindings receive the Clear and Add notifications.
				this.Items.Clear ();
				foreach (var user in response.DataResponse.users) {
					this.Items.Add (user);
				}
			}
		}
	}
}
