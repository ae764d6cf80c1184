/*
 * Adds a dashboard command that opens the member search page. It asks the XLabs view factory for
 * the page bound to PageRicercaMembroViewModel and passes that page to App.ChangePage.
 */
using System.Windows.Input;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm
{
    class DashboardViewModel : PageViewModel
    {
        ICommand _searchMember;
        public ICommand SearchMember
        {
            get
            {
                // The command is built on its first read and the same instance is returned
                // afterwards.
                if (_searchMember == null)
                {
                    _searchMember = new Command(() =>
                     {
                         App.ChangePage(ViewFactory.CreatePage(typeof(PageRicercaMembroViewModel), null) as Page);
                     });
                }
                return _searchMember;
            }
        }

        public DashboardViewModel()
        {
          
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
        }
    }
}
