using Xamarin.Forms;
using Sellatix.Communication;
using Sellatix.Style;
using Sellatix.ViewModel;
using Sellatix.Views.Controls;
using UrlImageViewHelper;
using Sellatix.Settings;

namespace Sellatix.Views.Controls
{
    public partial class ListItemSchedinaEvento : ContentView
    {
        /// <summary>
        /// Has no logic of its own; every value shown, including visibility and colors, comes from
        /// the bound context.
        /// </summary>
        public ListItemSchedinaEvento()
        {
            // Must run first: it builds the XAML tree and bindings, so nothing in the row exists
            // before it.
            this.InitializeComponent();
        }
    }
}
