/*
 * Builds the navigation menu when constructed: creates its view model, picks a background by
 * platform, then adds one NavMenuItem per vm.Items entry and one NavMenuFooter per vm.Info entry.
 * Menu taps go through Tap_Tapped to vm.OnItemSelected, while footer taps run each entry's own
 * Command with its Action.
 */
using System;
using Sellatix.Mvvm.Controls;
using Sellatix.Pages;
using Sellatix.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace Sellatix.Views.Navigation
{
    public partial class NavigationMasterPage : BasePage
    {
        private NavigationMasterPageViewModel vm;
        
        public NavigationMasterPage()
        {
            InitializeComponent();
            
            BindingContext = new NavigationMasterPageViewModel();

            // vm keeps the view model set just above so Tap_Tapped and RequestLogout use that
            // instance; replacing BindingContext later leaves vm on the old one.
            vm = (NavigationMasterPageViewModel)BindingContext;

            if (Device.OS == TargetPlatform.iOS)
            {
                BackgroundColor = Config.BlueColor;
            }
            else
            {
                BackgroundColor = Config.BlueOpacityColor;
            }

            // Items are read only here, so entries added to vm.Items afterward get no view.
            foreach (var item in vm.Items)
            {
                var menuItem = new NavMenuItem();
                menuItem.BindingContext = item;
                var TapRecognizer = new TapGestureRecognizer();
                TapRecognizer.Tapped += Tap_Tapped;
                menuItem.GestureRecognizers.Add(TapRecognizer);
                MenuStack.Children.Add(menuItem);
            }
            
            foreach (var item in vm.Info)
            {
                var FooterItem = new NavMenuFooter();
                FooterItem.BindingContext = item;
                var TapRecognizer = new TapGestureRecognizer();
                TapRecognizer.Command = item.Command;
                TapRecognizer.CommandParameter = item.Action;
                FooterItem.GestureRecognizers.Add(TapRecognizer);
                FooterStack.Children.Add(FooterItem);
            }
        }

        void Tap_Tapped(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // The cast only holds while the tapped view's BindingContext is still the MenuItem
                // set above.
                var item = (NavigationMasterPageViewModel.MenuItem)((NavMenuItem)sender).BindingContext;
                vm.OnItemSelected(this, item);
            }
        }

        public void RequestLogout(object sender, EventArgs e) => vm.RequestLogout();
    }
}
