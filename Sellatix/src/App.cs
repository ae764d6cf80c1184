/*
 * Sets the global styles, registers each page with its view model in the XLabs view factory, and
 * opens the login page as the first screen. Pages are then created from their view model type, and
 * App.ChangePage either replaces the root page or hands the page to the current main page through
 * MessagingCenter. A single Server, AccountManager and DataCache are held in static properties, so
 * every view model shares the same session, saved accounts and coupon reply. AccountManager keeps
 * at most one account per service name.
 */
using System.Linq;
using Sellatix.Communication;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Mvvm;
using Sellatix.Pages;
using Sellatix.Style;
using Xamarin.Auth;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix
{
    public class App : Application
    {
        /// <summary>
        /// Static and get-only, so this one instance lives for the whole process and every page
        /// uses it.
        /// </summary>
        public static Server Server { get; } = new Server();

        public static AccountManager AccountManager { get; } = new AccountManager();

        public static DataCache DataCache { get; } = new DataCache();

        public App()
        {
            // Set before any page is built, so the pages created below can resolve the global
            // styles.
            Resources = new GlobalStyle();

            ViewFactory.Register<SketchLoginPage, LoginViewModel>();
            ViewFactory.Register<PageNewAccount, NewAccountViewModel>();
            ViewFactory.Register<PageEditProfile, PageEditProfileViewModel>();
            ViewFactory.Register<MasterPage, MasterPageViewModel>();
            ViewFactory.Register<PageClassificheCompleta, PageClassificaCompletaViewModel>();
            ViewFactory.Register<PageWebview, PageWebviewViewModel>();
            ViewFactory.Register<PageUserProfile, PageUserProfileViewModel>();
            ViewFactory.Register<PageListSchedineFantabetting, PageListaSchedineFantabettingViewModel>();
            ViewFactory.Register<PageListSchedineView, PageListaSchedineSellatixViewModel>();
            ViewFactory.Register<PageSchedinaView, PageSchedinaViewModel>();
            ViewFactory.Register<PageGiocaSchedina, PageGiocaSchedinaSellatixViewModel>();
            ViewFactory.Register<PageRicercaMembro, PageRicercaMembroViewModel>();
            ViewFactory.Register<PageClassifica, PageClassificaViewModel>();
            ViewFactory.Register<PageLega, PageLegaViewModel>();
            ViewFactory.Register<PageNewsViewer, PageNewsViewModel>();
            ViewFactory.Register<PageCredits, PageCreditsViewModel>();
            // The factory looks up the view by view model type, so PageListView serves these four
            // list view models.
            ViewFactory.Register<PageListView, PageClassificheViewModel>();
            ViewFactory.Register<PageListView, PageLegheViewModel>();
            ViewFactory.Register<PageListView, PageNewsListViewModel>();
            ViewFactory.Register<PageListView, PageSelectLegaViewModel>();
            ViewFactory.Register<PageListRiepilogo, PageListRiepilogoViewModel>();
            ViewFactory.Register<PageRiepilogoFantab, PageSchedinaRiepilogoViewModel>();
            ViewFactory.Register<PageGeneraFantabettingSchedina, PageGeneraSchedinaFantabettingViewModel>();

            // This relies on the registrations above: the factory turns LoginViewModel into a
            // SketchLoginPage.
            MainPage = ViewFactory.CreatePage(typeof(LoginViewModel)) as Page;
        }

        /// <summary>
        /// A main page such as MasterPage replaces the application's page; any other page is
        /// shown by MasterPage, inside the dashboard when it is on top.
        /// </summary>
        public static void ChangePage(Page page)
        {
            // If nothing subscribes to "RequestChangePage" on the current main page, the message
            // is dropped and the page does not change.
            if (page is MasterDetailPage)
                Current.MainPage = page;
            else
                MessagingCenter.Send<Page, Page>(Current.MainPage, "RequestChangePage", page);
        }
    }

    /// <summary>
    /// One saved account per service, kept in the Xamarin.Auth account store.
    /// </summary>
    public class AccountManager
    {
        private readonly AccountStore _store = AccountStore.Create();

        public Account Get(string service)
        {
            // Returns null when no account is saved for the service.
            return _store.FindAccountsForService(service).FirstOrDefault();
        }

        public void Save(string service, Account account)
        {
            // The old accounts are removed first, so the store holds at most one account for the
            // service, which is the one Get returns.
            Delete(service);
            _store.Save(account, service);
        }

        public void Delete(string service)
        {
            // ToList takes a copy of the accounts, so the loop does not enumerate the store while
            // deleting from it.
            foreach (var account in _store.FindAccountsForService(service).ToList())
                _store.Delete(account, service);
        }
    }

    public class DataCache
    {
        /// <summary>
        /// Null until a coupon reply is stored.
        /// </summary>
        public CouponsResponse Coupons { get; set; }
    }
}
