/*
 * Base for app pages: on appearing it adjusts the iOS layout, runs the base appearing logic in a
 * Task.Run, then copies the content size into Config's shared fields. ITabbedPage tab switches
 * forward to the bound ViewModel's appear and disappear hooks.
 */
using System;
using System.Threading.Tasks;
using Sellatix.Settings;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Pages
{
    public class BasePage : BaseView, ITabbedPage
    {
        public Layout<View> _content;

        private Loading _loading = new Loading();

        protected override async void OnAppearing()
        {       
            if (Device.OS == TargetPlatform.iOS)
            {
                Content.Margin = new Thickness(0, 20, 0, 0);
                NavigationPage.SetHasNavigationBar(this, false);
            }

            await Task.Run(() =>
            {
                base.OnAppearing();
            });
            // Read only after the awaited task finishes, and each page that appears overwrites
            // these shared static values.
            Config.ContentWidth = Content.Width;
            Config.ContentHeigth = Content.Height;
        }

        async void ITabbedPage.OnPageAppearing()
        {
            // A null or non-ViewModel binding context is ignored.
            if (BindingContext != null && BindingContext is ViewModel)
            {
                await Task.Run(() => (BindingContext as ViewModel).OnViewAppearing());
            }
        }

        async void ITabbedPage.OnPageDisappearing()
        {
            if (BindingContext != null && BindingContext is ViewModel)
            {
                (BindingContext as ViewModel).OnViewDisappearing();
            }
        }

    }
}
