/*
 * Page whose constructor only builds the layout declared in XAML.
 */
using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class IntroView : BasePage
    {
        public IntroView()
        {
            InitializeComponent();
        }
    }
}
