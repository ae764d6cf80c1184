/*
 * An empty view model for the master page, with only the behaviour of PageViewModel.
 */
namespace Sellatix.Mvvm
{
    class MasterPageViewModel : PageViewModel
    {
        public MasterPageViewModel()
        {
        }
    }
}
