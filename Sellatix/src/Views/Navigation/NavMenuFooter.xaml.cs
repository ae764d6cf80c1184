/*
 * Code-behind for a ContentView that builds its content from XAML in InitializeComponent.
 */
using Xamarin.Forms;

namespace Sellatix.Views.Navigation
{
	public partial class NavMenuFooter : ContentView
	{
		public NavMenuFooter()
		{
			InitializeComponent();
		}
	}
}
