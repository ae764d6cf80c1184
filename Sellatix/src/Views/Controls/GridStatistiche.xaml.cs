/*
 * Xamarin.Forms content view whose layout and children are defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sellatix.Settings;

namespace Sellatix.Views.Controls
{
	public partial class GridStatistiche : ContentView
	{
		/// <summary>
		/// InitializeComponent builds the XAML content; without it the view renders empty.
		/// </summary>
		public GridStatistiche() => InitializeComponent();
	}
}
