/*
 * Shell gives the tests a view into a logged-in MasterPage: its dashboard, the side menu's view
 * model, the dashboard's title label and the content page it shows. The shown page is read from
 * the dashboard's private LastPage field by reflection. ShellTests use these helpers to switch
 * tabs with the navigation sound counted, open every side-menu row through the Android list, check
 * web sections, the member search and logout. Shell.Login pumps the loop for a second and runs a
 * full garbage collection, so MasterPages from earlier logins are dropped before a test begins.
 */
using System.Linq;
using System.Reflection;
using Sellatix.Droid;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using Sellatix.Pages;
using SimpleAudioForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Config = Sellatix.Settings.Config;

namespace Sellatix.Tests
{
    static class Shell
    {
        /// <summary>Logs in, lets the login page's late restore finish and drops MasterPages not shown.</summary>
        public static void Login()
        {
            AppHost.Login();
            AppHost.WaitFor(() => false, 1000);
            // Collect followed by WaitForPendingFinalizers lets pages that are no longer
            // referenced be reclaimed before the test goes on.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        public static MasterPage Master => (MasterPage)Application.Current.MainPage;
        public static TabbedDashboard Dashboard => (TabbedDashboard)((NavigationPage)Master.Detail).CurrentPage;
        public static NavigationMasterPageViewModel Menu => (NavigationMasterPageViewModel)Master.Master.BindingContext;
        /// <summary>
        /// GetField gives null if LastPage is not a private instance field of TabbedDashboard, and
        /// then GetValue throws NullReferenceException.
        /// </summary>
        public static ContentPage Shown => (ContentPage)typeof(TabbedDashboard).GetField("LastPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dashboard);
        public static string Title => Dashboard.FindByName<Label>("lblTitle").Text;

        public static T Open<T>(string row) where T : class
        {
            // Single throws if no row, or more than one row, has that name.
            Menu.OnItemSelected(Master.Master, Menu.Items.Single(i => i.Name == row));
            return (T)Shown.BindingContext;
        }

        /// <summary>
        /// Searches depth-first through logical children. It returns the element itself if it has
        /// the type, otherwise the first match in child order, or null.
        /// </summary>
        public static T Find<T>(Element e) where T : Element =>
            e as T ?? ((IElementController)e).LogicalChildren.Select(Find<T>).FirstOrDefault(x => x != null);

        /// <summary>
        /// Setting SelectedItem on the first ListView under the page acts as a tap on that row.
        /// </summary>
        public static void Tap(ContentPage page, object item) => Find<Xamarin.Forms.ListView>(page.Content).SelectedItem = item;
    }

    public class ShellTests
    {
        class Audio : IAudio
        {
            public int Played;
            /// <summary>
            /// Counts each navigation sound and gives true once the count is above zero.
            /// </summary>
            public bool PlayNavSound() => ++Played > 0;
        }

        [Fact]
        public void DashboardOpensOnHomeAndTabsSwitchPages()
        {
            Shell.Login();
            var dash = Shell.Dashboard;
            var audio = new Audio();
            DependencyService.RegisterSingleton<IAudio>(audio);
            var home = (PageWebviewViewModel)Shell.Shown.BindingContext;
            // The home tab must show the title "SELLATIX" and an address for player 1, mario.
            Assert.True(AppHost.WaitFor(() => Shell.Title == "SELLATIX" && home.Source?.Length > 0));
            Assert.StartsWith("https://game.example/api/content?AppType=Android&SiteId=1&PlayerId=1&", home.Source);

            var tabs = new[] { ("1", typeof(PageClassificaCompletaViewModel)), ("2-3", typeof(PageWebviewViewModel)), ("3", typeof(PageUserProfileViewModel)),
                ("4", typeof(PageListaSchedineFantabettingViewModel)), ("5", typeof(PageListaSchedineSellatixViewModel)) };
            foreach (var (tab, vm) in tabs)
            {
                var previous = Shell.Shown;
                dash.OnTapClick.Execute(tab);
                Assert.IsType(vm, Shell.Shown.BindingContext);
                Assert.True(!previous.Content.IsVisible && Shell.Shown.Content.IsVisible);
                Assert.True(AppHost.WaitFor(() => Shell.Shown.Title == Shell.Title));
                var cells = dash.FindByName<Grid>("TabContainer").Children;
                // The cell index comes from the tab's first character: "1" gives 0, "2-3" gives 1
                // and "5" gives 4. The check that follows requires exactly one cell to be
                // highlighted.
                Assert.Equal(Config.BlueDarkColor, cells[tab[0] - '1'].BackgroundColor);
                Assert.Equal(1, cells.Count(c => c.BackgroundColor == Config.BlueDarkColor));
            }
            // Five tab switches must have played five sounds, one each.
            Assert.Equal(5, audio.Played);

            dash.OnTapClick.Execute("2-3");
            Assert.True(AppHost.WaitFor(() => Shell.Title == "SEGUI I TUOI AMICI"));
            dash.OnTapClick.Execute("4");
            Assert.True(AppHost.WaitFor(() => ((PageListaSchedineFantabettingViewModel)Shell.Shown.BindingContext).Source?.Contains("/api/betting?") == true));
        }

        [Fact]
        public void SideMenuShowsTheUserOpensEachRowAndGoesBack()
        {
            Shell.Login();
            var dash = Shell.Dashboard;
            // OnToggleNav opens the menu and ToggleNavigation closes it.
            dash.OnToggleNav.Execute(null);
            var opened = Shell.Master.IsPresented;
            dash.ToggleNavigation.Execute(null);
            Assert.True(opened && !Shell.Master.IsPresented);

            dash.OnToggleNav.Execute(null);
            var menu = Platform.GetRenderer(Shell.Master.Master).View;
            string Text(int id) => menu.FindViewById<Android.Widget.TextView>(id).Text;
            Assert.Equal("mario", Text(Resource.Id.userName));
            // The points shown come from the session's balance followed by "FC".
            Assert.Equal($"{App.Server.Session.LoginInformation.Balance} FC", Text(Resource.Id.userPoints));

            var list = menu.FindViewById<Android.Widget.ListView>(Resource.Id.slidingListView);
            var rows = Shell.Menu.Items;
            Assert.Equal(new[] { "Sellatix", "Classifiche", "Leghe", "News", "Crediti", "Riepilogo", "Fantabetting", "Benvenuto", "IMPOSTAZIONI",
                "SELLATIX", "RISULTATI", "NOTIFICHE", "SEGUI I TUOI AMICI", "INVITA AMICI" }, rows.Select(r => r.Name));
            var pages = new[] { typeof(DashboardMainViewVertical), typeof(PageListView), typeof(PageListView), typeof(PageListView), typeof(PageCredits),
                typeof(PageListRiepilogo), typeof(PageGeneraFantabettingSchedina), typeof(PageTutorial), typeof(PageEditProfile) };
            for (int i = 0; i < rows.Length; i++)
            {
                Shell.Master.IsPresented = true;
                // Position i + 1 on the Android list is menu row i, so the list's positions are
                // one ahead of the rows. Each click must close the menu.
                list.PerformItemClick(null, i + 1, i + 1);
                Assert.False(Shell.Master.IsPresented);
                // The first nine rows have their own page types, and every later row opens a
                // PageWebview.
                Assert.IsType(i < pages.Length ? pages[i] : typeof(PageWebview), Shell.Shown);
                // Row 6, Fantabetting, is expected to leave the title null. Every other row shows
                // its own name.
                Assert.True(AppHost.WaitFor(() => Shell.Title == (i == 6 ? null : rows[i].Name)));
            }

            foreach (var info in Shell.Menu.Info)
                info.Command.Execute(info.Action);
            foreach (var url in new[] { "portal.example/page/regolamento", "iubenda.com/privacy-policy/834395/full-legal?ifr=true&height=575", "portal.example/page/contact" })
                Assert.Contains("[APRI] https://www." + url, AppHost.Output);

            Shell.Open<object>("Leghe");
            Shell.Open<object>("Crediti");
            // Back from Crediti must show the section opened before it, Leghe, with its title.
            Shell.Master.SendBackButtonPressed();
            Assert.IsType<PageLegheViewModel>(Shell.Shown.BindingContext);
            Assert.Equal("Leghe", Shell.Title);
        }

        [Fact]
        public void WebSectionShowsItsTitleAndAddressAndStaysHiddenOnAFailedLoad()
        {
            Shell.Login();
            var tab = (PageWebviewViewModel)Shell.Shown.BindingContext;
            var tabWeb = Shell.Find<WebView>(Shell.Shown.Content);
            var vm = Shell.Open<PageWebviewViewModel>("RISULTATI");
            var web = Shell.Find<WebView>(Shell.Shown.Content);
            // Opacity reaching 1 marks the web view as shown after a load.
            Assert.True(AppHost.WaitFor(() => vm.Source?.Length > 0 && !vm.IsWorking && web.Opacity >= 1));
            Assert.Equal("RISULTATI", Shell.Title);
            Assert.StartsWith("https://game.example/api/profile/risultati?AppType=Android&SiteId=1&PlayerId=1&Skip=0&Take=15&Key=", vm.Source);
            Assert.True(web.IsVisible);

            // Back from another menu section shows this one again, with its own title and address.
            Shell.Open<PageWebviewViewModel>("NOTIFICHE");
            Shell.Master.SendBackButtonPressed();
            AppHost.WaitFor(() => false, 500);
            // Going back must give the same view model again, not a new one.
            Assert.Same(vm, Shell.Shown.BindingContext);
            Assert.True(AppHost.WaitFor(() => vm.Source?.Length > 0));
            Assert.Equal("RISULTATI", Shell.Title);
            Assert.StartsWith("https://game.example/api/profile/risultati?", vm.Source);

            WebNavigationResult? result = null;
            // Listens on the home tab's WebView, captured before the menu was used. Tab "2-6"
            // loads an address there that is expected to fail.
            tabWeb.Navigated += (s, e) => result = e.Result;
            Shell.Dashboard.OnTapClick.Execute("2-6");
            Assert.True(AppHost.WaitFor(() => result == WebNavigationResult.Failure && tab.Source.StartsWith("https://www.portal.example/page/regolamento")));
            AppHost.WaitFor(() => false, 500);
            // After the failed load the tab is expected to stay working, with its WebView hidden.
            Assert.True(tab.IsWorking);
            Assert.False(tabWeb.IsVisible);
        }

        [Fact]
        public void SearchButtonOpensMemberSearch()
        {
            Shell.Login();

            Shell.Dashboard.SearchMember.Execute(null);

            Assert.IsType<PageRicercaMembro>(Shell.Shown);
            Assert.Equal("CERCA MEMBRO", Shell.Title);
        }

        [Fact]
        public void LogoutShowsAnEmptyLoginPageAndARestartStaysThere()
        {
            Shell.Login();

            ((Sellatix.Views.Navigation.NavigationMasterPage)Shell.Master.Master).RequestLogout(null, null);

            Assert.IsType<SketchLoginPage>(Application.Current.MainPage);
            Assert.Equal("", ((LoginViewModel)Application.Current.MainPage.BindingContext).Username);
            // Logout must end the session and delete the saved account, so a restart cannot
            // restore it.
            Assert.False(App.Server.Session.IsValid());
            Assert.Null(App.AccountManager.Get("Sellatix"));
            AppHost.Restart();
            // The 1.5 s pump gives the launch time to restore a session if one were saved.
            AppHost.WaitFor(() => false, 1500);
            Assert.IsType<SketchLoginPage>(Application.Current.MainPage);
            Assert.Equal("", ((LoginViewModel)Application.Current.MainPage.BindingContext).Username);
        }
    }
}
