/*
 * Xamarin.Forms content view whose layout is loaded from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Views.Controls
{
	public partial class PreviewPremio : ContentView
	{
		public PreviewPremio()
		{
			// Builds the XAML-defined children; named elements exist only after this call.
			InitializeComponent();
		}
	}
}
