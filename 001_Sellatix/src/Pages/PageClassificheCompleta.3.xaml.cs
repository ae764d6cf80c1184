using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageClassificheCompleta : BasePage
    {
    }
}
