/*
 * Code-behind for a page hosting a web view, which it reveals and marks idle once navigation
 * succeeds.
 */
using Sellatix.Mvvm;
using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageListSchedineFantabetting : BasePage
    {
        public PageListSchedineFantabetting()
        {
            InitializeComponent();
        }

        void webview_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // On failed navigation, IsWorking stays set and the web view keeps its opacity; the
            // cast requires that view model as BindingContext.
            if (e.Result == WebNavigationResult.Success)
            {
                ((PageListaSchedineFantabettingViewModel)BindingContext).IsWorking = false;
                webview.Opacity = 1;
            }
        }
    }
}
