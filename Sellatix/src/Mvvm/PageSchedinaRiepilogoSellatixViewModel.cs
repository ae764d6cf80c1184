/*
 * Fetches one slip by the summary view model's Id, Slug and Type and writes the result into that
 * view model: first the image, title and subtitle, then the rows. Each non-cancelled detail
 * becomes a MatchItem, and the finished list is assigned to vm.Items last. LoadData is async void,
 * so the summary page cannot await it, and errors are shown and reported here.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Acr.UserDialogs;
	using Sellatix.Communication;
	using Sellatix.Communication.Services.Profile;
	using static Sellatix.Communication.Services.Profile.GetListDataSellaTixResponse;
	using static Sellatix.Mvvm.PageSchedinaRiepilogoViewModel;

	/// <summary>
	/// Loads a prediction slip summary into the shared summary view model.
	/// </summary>
	class PageSchedinaRiepilogoSellatixViewModel
	{
		public async void LoadData(PageSchedinaRiepilogoViewModel vm)
		{
			try{
				var response = await App.Server.Execute<GetListDataSellaTixResponse> (new GetListDataRequest (App.Server.Session.UserId, App.Server.Session.Token, vm.Id, vm.Slug, vm.Type));
				if (response.IsError) {
					UserDialogs.Instance.ShowError (response.DataResponse.error.ErrorDescription, 3000);
					return;
				}
				vm.ImageUrl = response.DataResponse.Giocata_Image_Pronostico;
				vm.Title = response.DataResponse.Giocata_Descrizione_Pronostico;
				// A description such as "A-B" gives title "A" and subtitle "B". Text after a
				// second '-' is dropped.
				if(response.DataResponse.Giocata_Descrizione_Pronostico.Contains("-")){
					vm.Title = response.DataResponse.Giocata_Descrizione_Pronostico.Split (new char[] { '-' }) [0];
					vm.Subtitle = response.DataResponse.Giocata_Descrizione_Pronostico.Split (new char[] { '-' }) [1];
				}
				lock (vm.Items) {
					vm.Items.Clear ();
					List<MatchItem> items = new List<MatchItem> ();
					foreach (var partita in response.DataResponse.Dettagli.DettaglioGiocata) {
						// Cancelled matches are not shown.
						if (!partita.Annullato) {

							// The teams come from the event name split on '-', so "X-Y" gives "X"
							// and "Y". Setting Esito also picks the row colour.
							items.Add (new MatchItem () {
								SquadraA = partita.Nome_Evento.Split (new char[] { '-' }) [0],
								SquadraB = partita.Nome_Evento.Split (new char[] { '-' }) [1],
								DataMatch = partita.Data_Evento,
								Incontro = partita.Nome_Evento,
								Tipologia = partita.Classe,
								Risultato = partita.Esito,
								Giocata = partita.Esito_Giocato,
								QuotaGiocata = partita.Quota,
								Esito = partita.Esito == partita.Esito_Giocato ? "OK" : ""
							});
						}
					}
					// The setter also raises a change for Title, which was set above without
					// notification, so the header and the rows refresh together.
					vm.Items = items;
				}
			}catch(Exception except)
			{
				// On any exception, vm keeps whatever was already set, and its list may already
				// have been cleared.
				UserDialogs.Instance.ShowError ("Si è verificato un errore sconosciuto", 3000);
				except.Report ();
			}

		}

	}
}
