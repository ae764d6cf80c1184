/*
 * Code-behind for a ContentView whose layout comes from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Views.Navigation
{
    public partial class NavMenuItem : ContentView
    {
        public NavMenuItem()
        {
            // Builds the XAML-declared children; without it the view stays empty.
            InitializeComponent();
        }
    }
}
