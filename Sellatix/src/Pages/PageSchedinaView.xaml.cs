/*
 * Code-behind that checks the coupon selections in a PageSchedinaViewModel and passes a purchase
 * request to another page. Tapping a row opens an action sheet, and the last character of the
 * chosen label becomes the item's SelectedIndex. OnGiocaClicked then builds a
 * CouponsPurchaseRequest from the session and those selections, and sends it through
 * RequestChangePage.
 */
using System;

using Xamarin.Forms;

using Acr.UserDialogs;
using System.Collections.Generic;
using System.Linq;

using Sellatix.Communication.Services.Coupons;
using XLabs.Forms.Mvvm;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;

namespace Sellatix.Pages
{
	public partial class PageSchedinaView : BasePage
	{
		public PageSchedinaView()
		{
			InitializeComponent();
		}

		private void OnGiocaClicked( object sender, EventArgs e ) {
		
			var vm = BindingContext as PageSchedinaViewModel;

			if (vm.Items.Count == 0) {
				UserDialogs.Instance.ShowError("Non hai selezionato nessun avvenimento.", 3000);
				return;
			}

			foreach ( var item in vm.Items ) {
				// Only items with three or fewer values must have an outcome; others may stay at
				// -1.
				if ( item._valori.Length <= 3 ) {
					if ( item.SelectedIndex == -1 ) {
						UserDialogs.Instance.ShowError("Non hai selezionato l'esito dell'evento per tutti gli avvenimenti.", 3000);
						return;
					}
				}
			}

			var request = new CouponsPurchaseRequest(App.Server.Session.UserId, App.Server.Session.Token);
			request.CouponId = vm.Coupon.Id;
			request.ImportoGiocato = vm.Coupon.FixedAmount;

			foreach (var item in vm.Items)
			{
				// Items left at -1 are skipped, so the request holds one entry per chosen outcome.
				if( item.SelectedIndex != -1 ) 
				request.Results.Add( new CouponsPurchaseRequest.ResultsDescriptor() {
					CouponDetailId = item.Match.Id,
					ResultId = item.Match.Results[item.SelectedIndex].Id
					} );
			}

			var page = ViewFactory.CreatePage(typeof(PageGiocaSchedinaSellatixViewModel), (viewModel, createdPage) => {
				(viewModel as PageGiocaSchedinaSellatixViewModel).Request = request;
			}) as Page;

			MessagingCenter.Send<Page, Page>(Application.Current.MainPage, "RequestChangePage", page);
		}


        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this return
            // ignores it.
            if (e.SelectedItem == null)
                return;

            var item = e.SelectedItem as ListItemSchedinaEventoViewModel;

             (sender as ListView).SelectedItem = null;

            var buttons = new List<string>();
            buttons.Add("Nessun risultato\0");

            if (item.IsComplex)
            {
                // Each label ends with the character of code i + 1, so index 2 appends code 3.
                for (var i = 0; i < item._valori.Length; i++)
                {
                    if (!string.IsNullOrEmpty(item._valori[i]))
                        buttons.Add(item._valori[i] + " Quota " + item._quote[i] + ((char)(i + 1)).ToString());
                }

                var result = await UserDialogs.Instance.ActionSheetAsync("Scelta", "Annulla", null, buttons.ToArray());

                // Cancel or an empty result keeps the previous selection.
                if (result != "Annulla" && result != "")
                {
                    item.SelectedIndex = result.Last() - 1;
                }
            }
        }
	}
}
