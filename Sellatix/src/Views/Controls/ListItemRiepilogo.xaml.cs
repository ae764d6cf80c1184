/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Views.Controls
{
	public partial class ListItemRiepilogo : ContentView
	{
		public ListItemRiepilogo()
		{
			// Builds the XAML-declared children; named elements are null until this runs.
			InitializeComponent ();
		}
	}




}
