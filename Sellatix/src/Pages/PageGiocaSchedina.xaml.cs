/*
 * Code-behind for a page derived from BasePage, with its layout defined in XAML that is compiled
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sellatix.Settings;
using Sellatix.Views.Controls;

namespace Sellatix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageGiocaSchedina : BasePage
    {
        public PageGiocaSchedina ()
        {
            // Builds the XAML-defined content, so named elements are null until this call returns.
            InitializeComponent ();
        }
    }
}
