/*
 * Sets a green background and white text in the constructor, so values set later on the instance,
 * such as in XAML, replace them.
 */
using Sellatix.Settings;
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    public class GreenButton : Button
    {
        public GreenButton()
        {
            BackgroundColor = Config.GreenColor;
            TextColor = Color.White;
        }
    }
}
