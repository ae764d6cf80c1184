/*
 * Content page titled with the app name, given a semi-transparent blue background and bound to a
 * NavigationMasterPageViewModel.
 */
using Xamarin.Forms;
using Sellatix.Mvvm.Controls;
using Sellatix.Settings;

namespace Sellatix.Pages
{
    public class CustomNavigationPage : ContentPage
    {
        public CustomNavigationPage()
        {
            Title = "Sellatix";
            BackgroundColor = Color.FromHex("#AA002e5d");
            BindingContext = new NavigationMasterPageViewModel();
        }

    }
}
