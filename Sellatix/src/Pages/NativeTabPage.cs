using Xamarin.Forms;

namespace Sellatix.Pages
{
    /// <summary>
    /// A tabbed page shown on Android with native bottom tabs (NativeTabPageRenderer).
    /// </summary>
    public class NativeTabPage : TabbedPage
    {
    }
}
