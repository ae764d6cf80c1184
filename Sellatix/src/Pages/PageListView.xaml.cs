/*
 * Code-behind for a list page whose rows come from the bound view model and whose taps are handed
 * back to it.
 */
using Xamarin.Forms;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;

namespace Sellatix.Pages
{	
	public partial class PageListView : BasePage
	{
		public PageListView ()
		{
			InitializeComponent ();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged ();

			// With no context there are no Items to read, so the list keeps its old source.
			if (BindingContext == null)
				return;

			MainList.ItemsSource = (BindingContext as PageListViewViewModel).Items;
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if(e.SelectedItem == null)
				return;

			(sender as ListView).SelectedItem = null;

			(BindingContext as PageListViewViewModel).OnItemSelected (e.SelectedItem);
		}
	}
}
