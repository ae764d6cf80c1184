using Sellatix.Mvvm;

using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageClassificheCompleta : BasePage
    {
        /// <summary>
        /// Passes each item the list reports as appearing straight to the view model, which decides
        /// what to do with it.
        /// </summary>
        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            (BindingContext as PageClassificaCompletaViewModel).OnItemAppearing(e.Item);
        }

        private void MainList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item, and
            // this check stops that second call from reaching the view model.
            if (e.SelectedItem == null)
            {
                return; //Per evitare che al refresh chiamomi events che non è utile farmi chiamare
            }
            ((ListView)sender).SelectedItem = null;
            (BindingContext as PageClassificaCompletaViewModel).OnItemSelected(e.SelectedItem);
        }

        private void webview_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Result == WebNavigationResult.Success)
            {
                // Only a successful navigation raises the opacity; failed or cancelled loads leave
                // it unchanged.
                webview.Opacity = 1;
            }
        }
    }
}
