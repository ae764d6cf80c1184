/*
 * A BasePage whose controls are built solely from its paired XAML markup.
 */
using Xamarin.Forms;
using Sellatix.Views.Controls;
using Sellatix.Settings;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages
{
	public partial class SketchLoginPage : BasePage
	{
		public SketchLoginPage()
		{
			InitializeComponent();
		}
	}
}
