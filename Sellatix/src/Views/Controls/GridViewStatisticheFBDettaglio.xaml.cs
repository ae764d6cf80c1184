/*
 * A Xamarin.Forms view that loads its XAML layout and subscribes a handler with an empty body to
 * binding context changes.
 */
using System;
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    public partial class GridViewStatisticheFBDettaglio : ContentView
    {
        public GridViewStatisticheFBDettaglio()
        {
            // Builds the children declared in the XAML.
            InitializeComponent();

            BindingContextChanged += GridViewStatisticheFBDettaglio_BindingContextChanged;
        }

        void GridViewStatisticheFBDettaglio_BindingContextChanged(object sender, EventArgs e)
        {
        }
    }
}
