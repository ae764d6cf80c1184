/*
 * Forwards list scrolling, item taps and search-text edits on the member search page to the
 * PageRicercaMembroViewModel in BindingContext, which must be that type for the handlers to work.
 */
using Sellatix.Mvvm;
using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageRicercaMembro : BasePage
    {
        public PageRicercaMembro()
        {
            InitializeComponent();
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            (BindingContext as PageRicercaMembroViewModel).OnItemAppearing(e.Item);
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this check ends
            // that second pass.
            if (e.SelectedItem == null)
                return;
            (sender as ListView).SelectedItem = null;
            (this.BindingContext as PageRicercaMembroViewModel).OnItemSelected(e.SelectedItem);
        }

        /// <summary>
        /// Every text change runs the search command without a parameter.
        /// </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (BindingContext as PageRicercaMembroViewModel).SearchCommand.Execute(null);
        }
    }
}
