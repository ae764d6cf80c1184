// Stand-in for the XLabs library (XLabs.Forms.Mvvm.ViewModelNavigation): only the members Sellatix calls.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XLabs.Forms.Mvvm
{
    /// <summary>
    /// Lets a view model navigate through the INavigation of the page it is bound to.
    /// </summary>
    public class ViewModelNavigation
    {
        private readonly INavigation _navigation;

        public ViewModelNavigation(INavigation navigation)
        {
            _navigation = navigation;
        }

        public Task PushAsync(Page page, bool animated = true)
        {
            return _navigation.PushAsync(page, animated);
        }

        public Task PushModalAsync(Page page, bool animated = true)
        {
            return _navigation.PushModalAsync(page, animated);
        }

        public Task<Page> PopAsync(bool animated = true)
        {
            return _navigation.PopAsync(animated);
        }

        public Task<Page> PopModalAsync(bool animated = true)
        {
            return _navigation.PopModalAsync(animated);
        }
    }
}
