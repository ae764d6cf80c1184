/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
	public partial class PreviewFantaschedina : ContentView
	{
		public PreviewFantaschedina()
		{
			// Loads the XAML layout; named elements are usable only after this.
			InitializeComponent();
		}
	}
}
