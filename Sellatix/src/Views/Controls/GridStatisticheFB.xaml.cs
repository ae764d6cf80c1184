/*
 * Content view compiled from XAML at build time, whose constructor only loads the markup-defined
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sellatix.Settings;

namespace Sellatix.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GridStatisticheFB : ContentView
    {
        public GridStatisticheFB()
        {
            // Builds the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
