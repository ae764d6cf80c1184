/*
 * Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages
{
    public partial class LoginViewVertical : BasePage
    {
        public LoginViewVertical()
        {
            this.InitializeComponent();
        }
    }
}
