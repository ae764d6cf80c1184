/*
 * Code-behind for a Xamarin.Forms view whose layout is built from its XAML markup.
 */
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    public partial class ListItemSchedinaVertical : ContentView
    {
       public ListItemSchedinaVertical()
        {
            InitializeComponent();
        }
	}
}
