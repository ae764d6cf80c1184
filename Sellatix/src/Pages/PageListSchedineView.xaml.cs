/*
 * Code-behind for a list page: tapping a row passes that row's coupon to a newly created schedina
 * page, which App.ChangePage then shows.
 */
using Xamarin.Forms;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using XLabs.Forms.Mvvm;

namespace Sellatix.Pages
{	
	public partial class PageListSchedineView : BasePage
	{
		public PageListSchedineView ()
		{
			InitializeComponent ();
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Resetting the selection below raises this event again with null; returning here ends
			// that second call.
			if(e.SelectedItem == null)
				return;

			(sender as ListView).SelectedItem = null;

			var coupon = (e.SelectedItem as PreviewSchedinaViewModel).Coupon;

			App.ChangePage (ViewFactory.CreatePage (typeof(PageSchedinaViewModel),
				(viewModel, page) => 
				{
					(viewModel as PageSchedinaViewModel).Coupon = coupon;
				}) as Page);
		}
	}
}
