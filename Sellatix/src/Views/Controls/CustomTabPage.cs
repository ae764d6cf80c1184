/*
 * Defines a TabbedPage subclass that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    public class CustomTabPage : TabbedPage
    {
        public CustomTabPage(){}
    }
}
