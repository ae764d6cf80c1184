/*
 * A Xamarin.Forms view cell whose layout comes entirely from its paired XAML.
 */
using Xamarin.Forms;
using Sellatix.Settings;
using Xamarin.Forms.Xaml;

namespace Sellatix.Views.Controls

{
    public partial class ListItemSearchMember : ViewCell
    {
        public ListItemSearchMember()
        {
            // Builds the XAML-declared children; without this call the cell renders empty.
            InitializeComponent();

        }
    }

}
