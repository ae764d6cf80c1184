/*
 * Code-behind for a BasePage-derived page whose constructor only builds its XAML layout.
 */
using Sellatix.Communication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages {
    public partial class PageEditProfile : BasePage {
        public PageEditProfile() {
            // Named XAML elements are null until this generated call runs.
            InitializeComponent();
        }
    }
}
