/*
 * Reloads the user's coupons each time the page appears and caches them in App.DataCache. Each
 * coupon is shown as a PreviewSchedinaViewModel in Items; if the cached response has an error,
 * that error is shown instead.
 */
using System;
using Acr.UserDialogs;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Mvvm.Controls;
using Sellatix.Settings;
using Xamarin.Forms;

namespace Sellatix.Mvvm
{
    internal class PageListaSchedineSellatixViewModel : PageListSchedineViewModel
	{
	  
		public override string Image => "general_logo.png";

		public override async void OnViewAppearing()
		{
			
			try 
			{
				// The busy indicator appears only when the list is empty; later refreshes keep the
				// old items visible until they are replaced.
				if (Items.Count == 0)
				{
					IsWorking = true;
				}

				var coupon = await App.Server.Execute<CouponsResponse>(new CouponsRequest(App.Server.Session.UserId, App.Server.Session.Token));
				// A null reply leaves the previous cache in place, so its data or error is shown
				// again.
				if (coupon != null)
					App.DataCache.Coupons = coupon;

				if (App.DataCache.Coupons.Error.Code != 0)
				{
					Error = App.DataCache.Coupons.Error;
				}
				else 
				{
					Items.Clear();

					foreach (var x in App.DataCache.Coupons.DataResponse)
					{
						var vm = new PreviewSchedinaViewModel();
						vm.Coupon = x;
						Items.Add(vm);
					}

					if (Items.Count == 0)
					{
						UserDialogs.Instance.ShowSuccess("Non sono presenti altre giocate", 3000);
					}
				}

			} 
			catch (Exception ex) 
			{
				Error = new Communication.Error()
				{
					Code = -1,
					Message = "Errore sconosciuto"
				};
				ex.Report();
			}
			finally 
			{
				IsWorking = false;
                base.OnViewAppearing();
            }
		}
	}
}
