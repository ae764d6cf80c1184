/*
 * Fills a summary view model with betting-slip data. It sends the view model's Id, Slug and Type
 * with the session credentials, then copies Quota, Crediti and Punti onto it. It builds one
 * MatchItem for each row whose NullEv is explicitly false.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Collections.Generic;
	using Acr.UserDialogs;
	using Sellatix.Communication.Services.Profile;
	using static Sellatix.Mvvm.PageSchedinaRiepilogoViewModel;

	class PageSchedinaRiepilogoFantabettingViewModel
	{

		public async void LoadData(PageSchedinaRiepilogoViewModel vm)
		{
			try{
				var response = await App.Server.Execute<GetListDataFantaBettingResponse> (new GetListDataRequest (App.Server.Session.UserId, App.Server.Session.Token, vm.Id, vm.Slug, vm.Type));
				if (response.IsError) {
					UserDialogs.Instance.ShowError (response.DataResponse.error.ErrorDescription, 3000);
					return;
				}

				if (response.DataResponse != null) {
					vm.Title = vm.Type;
					// A null Quota or Punti becomes an empty string, so the bound labels get text
					// rather than null.
					vm.Quota = response.DataResponse.Quota != null ? response.DataResponse.Quota : "";
					vm.Crediti = response.DataResponse.Crediti;
					vm.Punti = response.DataResponse.Punti != null ? response.DataResponse.Punti : "";

					lock (vm.Items) {
						vm.Items.Clear ();
						var l = new List<MatchItem> ();
						foreach (var giocata in response.DataResponse.DettaglioSchedinaFantabettingRow) {
							// Rows where NullEv is null or true are skipped.
							if(giocata.NullEv.HasValue && giocata.NullEv.Value == false)
							{
								l.Add (new MatchItem () {
									SquadraA = giocata.Match_hteam,
									SquadraB = giocata.Match_ateam,
									DataMatch = giocata.Match_Time,
									Incontro = giocata.Match_hteam+" - "+giocata.Match_ateam,													
									Tipologia = giocata.Type_Naming_Translate,
									Risultato = giocata.Outcome,
			
									Giocata = giocata.Outcome,
									QuotaGiocata = giocata.QuotaMediaAttuale,
									Esito = giocata.Ok.HasValue ? (giocata.Ok.Value ? "OK" : "") : "",
								});
							}
						}
						// Assigning a new list, instead of filling the cleared one, runs the Items
						// setter. That setter announces Items, Quota, Punti, Crediti and Title
						// together, which is how the values written above reach the view.
						vm.Items = l;
					}
				}
			}catch(Exception except)
			{
				UserDialogs.Instance.ShowError ("Si è verificato un errore sconosciuto", 3000);
				except.Report ();
			}


		}
	}
}
