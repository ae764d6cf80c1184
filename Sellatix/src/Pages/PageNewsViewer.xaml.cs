/*
 * Code-behind for a news page that only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;

namespace Sellatix.Pages
{	
	public partial class PageNewsViewer : BasePage
	{
		public PageNewsViewer ()
		{
			InitializeComponent ();
		}
	}
}
