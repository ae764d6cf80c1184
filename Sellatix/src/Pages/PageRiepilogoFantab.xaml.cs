/*
 * Xamarin.Forms page that passes its binding context on to MainList and clears the list's
 * selection after every select or tap, so no row stays highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageRiepilogoFantab : BasePage
	{
		public PageRiepilogoFantab ()
		{
			InitializeComponent ();
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			if (BindingContext == null)
				return;

			MainList.BindingContext = BindingContext;
		}

		void MainList_ItemSelected (object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem to null raises ItemSelected again with a null item, and this
			// check ends that second call.
			if (e.SelectedItem == null)
				return;

			((ListView)sender).SelectedItem = null;
		}

		void MainList_ItemTapped (object sender, ItemTappedEventArgs e)
		{
			//Item che arriva dal binding in xaml
			if (e.Item == null)
				return;

			((ListView)sender).SelectedItem = null;
		}
	}
}
