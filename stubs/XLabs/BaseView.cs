// Stand-in for the XLabs library (XLabs.Forms.Mvvm.BaseView): only the members Sellatix calls.
using Xamarin.Forms;

namespace XLabs.Forms.Mvvm
{
    /// <summary>
    /// A page that tells its view model when it appears and disappears. OnAppearing touches no UI
    /// object, so it may run on a worker thread (Sellatix's BasePage calls it inside Task.Run).
    /// </summary>
    public class BaseView : ContentPage
    {
        public BaseView()
        {
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
        }

        protected override void OnAppearing()
        {
            (BindingContext as ViewModel)?.OnViewAppearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            (BindingContext as ViewModel)?.OnViewDisappearing();
            base.OnDisappearing();
        }
    }
}
