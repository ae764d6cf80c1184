using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    public partial class ListItemSchedinaEvento : ContentView
    {
	}
}
