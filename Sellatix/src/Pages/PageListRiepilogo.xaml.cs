/*
 * Code-behind for a page with two summary lists, only one shown at a time, switched by buttons.
 * When the binding context is set, it gives the view model a fresh list object for each stack and
 * binds each stack to one. Row taps are cleared at once, and item appearance is passed on to the
 * view model.
 */
using System;
using Sellatix.Mvvm;
using Sellatix.Views.Controls;
using Sellatix.Views.Navigation;
using Xamarin.Forms;
using Sellatix.Settings;

namespace Sellatix.Pages
{
    public partial class PageListRiepilogo : BasePage
    {
        /// <summary>
        /// Context is assigned only in OnBindingContextChanged, and OnItemAppearing relies on it
        /// having been set.
        /// </summary>
        PageListRiepilogoViewModel Context;
        public PageListRiepilogo()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext == null)
            {
                return;
            }

            // The binding context must be a PageListRiepilogoViewModel for the lines below to
            // work.
            Context = BindingContext as PageListRiepilogoViewModel;
            // New list objects replace any earlier ones each time the binding context changes.
            Context.Sellatix = new ListRiepilogoSellaTix();
            Context.Fantabetting = new ListRiepilogoFantaBetting();
            PronosticoStack.BindingContext = Context.Sellatix;
            BettingStack.BindingContext = Context.Fantabetting;
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, which this check
            // ignores.
            if (e.SelectedItem == null)
            {
                return; // has been set to null, do not 'process' tapped event
            }
            (sender as ListView).SelectedItem = null; // de-select the row
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            Context.OnItemAppearing(e.Item);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The choice goes by the button text: exactly "SELLATIX" shows PronosticoStack, and
            // any other text shows BettingStack.
            if ((sender as Button).Text == "SELLATIX")
            {
                PronosticoStack.IsVisible = true;
                BettingStack.IsVisible = false;
            }
            else
            {
                BettingStack.IsVisible = true;
                PronosticoStack.IsVisible = false;
            }
        }
    }
}
