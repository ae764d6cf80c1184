/*
 * Drives the coupon screens of the running app and checks them against what the server returns for
 * the same session. Each test logs in through AppHost and acts as the user would: it executes
 * commands, sets a list's SelectedItem, sends clicks and taps, and pumps the main loop with
 * WaitFor until the screen settles. Shown takes the last visible child of the dashboard's
 * "PageContainer", so a detail view put into that container becomes what ShownModel reads.
 * CouponTabError is also used by FantabettingTests. It breaks the session's user id for one
 * refresh of the coupon tab and then puts the saved session back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using Sellatix.Pages;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using Xunit;
using static Sellatix.Tests.AppHost;

namespace Sellatix.Tests
{
    public class CouponsTests
    {
        /// <summary>
        /// Walks MainPage, then the MasterPage's Detail NavigationPage, then its CurrentPage. If no
        /// login has put a MasterPage in place, the casts throw InvalidCastException.
        /// </summary>
        static TabbedDashboard Dashboard => (TabbedDashboard)((NavigationPage)((MasterPage)Application.Current.MainPage).Detail).CurrentPage;

        /// <summary>The content the dashboard shows, with its view model.</summary>
        static View Shown => ((Layout<View>)Dashboard.FindByName("PageContainer")).Children.Last(c => c.IsVisible);

        /// <summary>
        /// The `as` cast gives null when the shown view model has another type. Callers that use
        /// the result straight away then fail with NullReferenceException, while Assert.NotNull
        /// turns that null into a check of which view is shown.
        /// </summary>
        static T ShownModel<T>() where T : class => Shown.BindingContext as T;

        /// <summary>
        /// Asks the server directly for the coupon list with the current session, pumping the main
        /// loop until the reply comes. It returns the names in the server's order so tests can
        /// compare them with the order on screen.
        /// </summary>
        static string[] ServerCoupons() =>
            Await(App.Server.Execute<CouponsResponse>(new CouponsRequest(App.Server.Session.UserId, App.Server.Session.Token))).DataResponse.Select(c => c.Name).ToArray();

        /// <summary>
        /// Take = 1000 lets one request count up to 1000 purchases. The tests compare this count
        /// before and after a play to see whether a purchase was stored.
        /// </summary>
        static int Purchases() =>
            Await(App.Server.Execute<CouponsGetPurchasedListResponse>(new CouponsGetPurchasedListRequest(App.Server.Session.UserId, App.Server.Session.Token) { Take = 1000 })).DataResponse.Length;

        /// <summary>
        /// Starts each coupon test from a fresh login, then taps tab "5", the coupon list. It waits
        /// until the list has items and is no longer working, and the assertion fails if that takes
        /// longer than WaitFor's default of 15 s.
        /// </summary>
        static PageListaSchedineSellatixViewModel CouponTab()
        {
            AppHost.Login();
            Dashboard.OnTapClick.Execute("5");
            var vm = ShownModel<PageListaSchedineSellatixViewModel>();
            Assert.True(AppHost.WaitFor(() => vm.Items.Count > 0 && !vm.IsWorking));
            return vm;
        }

        /// <summary>Opens a coupon with its "Gioca" button and picks "X" on all its matches but the last.</summary>
        static PageSchedinaViewModel PlayAllButLast(string name)
        {
            // First throws if no preview carries that coupon name. The command replaces the list
            // with the coupon's detail, which is why the next line can read a
            // PageSchedinaViewModel.
            CouponTab().Items.Cast<PreviewSchedinaViewModel>().First(p => p.Coupon.Name == name).GoToPageCommand.Execute(null);
            var vm = ShownModel<PageSchedinaViewModel>();
            Assert.Equal(name, vm.Coupon.Name);
            // Leaves the last row unpicked so the caller decides: one test picks it before
            // playing, another plays without it to get the error. ValQuota2 is the second outcome,
            // whose label Valore2 is "X".
            foreach (var row in vm.Items.Take(vm.Items.Count - 1))
                row.Selected.Execute(row.ValQuota2);
            return vm;
        }

        /// <summary>
        /// Only works while the shown view is a ListView, that is the coupon detail. It clicks the
        /// first footer button whose text is exactly "GIOCA".
        /// </summary>
        static void Gioca() => ((ListView)Shown).FooterElement.Descendants().OfType<Button>().First(b => b.Text == "GIOCA").SendClicked();

        [Fact]
        public void CouponTabShowsTheServersCouponsAndATapOpensTheDetail()
        {
            var vm = CouponTab();

            var previews = vm.Items.Cast<PreviewSchedinaViewModel>().ToList();
            Assert.Equal(ServerCoupons(), previews.Select(p => p.Coupon.Name));
            // Assert.Same checks that the preview holds the very object in App.DataCache, not an
            // equal copy.
            Assert.Same(App.DataCache.Coupons.DataResponse[0], previews[0].Coupon);
            var golden = previews.Single(p => p.IsGoldenGoal);
            Assert.Equal(("Golden Goal ", " Finale di Coppa"), (golden.Title, golden.Subtitle));
            Assert.StartsWith("Scade il ", golden.ExpireDateString);
            Assert.False(vm.HasError);

            ((ListView)Shown).SelectedItem = previews[1];

            // Setting SelectedItem alone is expected to open the detail, as a tap on a row would.
            var detail = ShownModel<PageSchedinaViewModel>();
            Assert.Same(previews[1].Coupon, detail.Coupon);

            CouponTabError();
            // The error stays on the list view model captured earlier, so the refresh in
            // CouponTabError reused that same view model.
            Assert.Equal("Giocatore inesistente", vm.Error.Message);
        }

        /// <summary>The coupon tab's refresh gets an error reply, then the session is good again.</summary>
        internal static void CouponTabError()
        {
            // Keeps the token but sets user id 999, so the next refresh of tab "5" gets an error
            // reply. If the wait fails, the assertion throws before SetSession(session) runs.
            var session = App.Server.Session;
            App.Server.SetSession(new Communication.Session { UserId = 999, Token = session.Token });
            Dashboard.OnTapClick.Execute("5");
            Assert.True(WaitFor(() => ShownModel<PageListaSchedineSellatixViewModel>().HasError));
            App.Server.SetSession(session);
        }

        [Fact]
        public void PickingEveryMatchThenGiocaStoresThePurchase()
        {
            var vm = PlayAllButLast("Serie A - Giornata 38");
            Assert.Equal(new[] { "Lazio", "Napoli", "Milan" }, vm.Items.Select(r => r.SquadraA));
            Assert.All(vm.Items, r => Assert.Equal(new[] { "1", "X", "2" }, new[] { r.Valore1, r.Valore2, r.Valore3 }));
            var last = vm.Items.Last();
            last.Selected.Execute(last.ValQuota2);
            // Picking the second outcome is expected to copy that outcome's odds, Quota2, into the
            // row's Quota.
            Assert.Equal(last.Quota2, last.Quota);
            var before = Purchases();

            Gioca();

            var gioca = ShownModel<PageGiocaSchedinaSellatixViewModel>();
            Assert.True(AppHost.WaitFor(() => gioca.Completed && !gioca.IsWorking));
            Assert.False(gioca.IsInError);
            // Exactly one more purchase on the server proves that a single GIOCA sent a single
            // purchase.
            Assert.Equal(before + 1, Purchases());
            var stored = Await(App.Server.Execute<CouponsGetPurchasedResponse>(new CouponsGetPurchasedRequest(App.Server.Session.UserId, App.Server.Session.Token, vm.Coupon.Id)));
            // Results[1] is each match's second outcome, the one every row picked, so the stored
            // bets must list those ids in row order.
            Assert.Equal(vm.Items.Select(r => r.Match.Results[1].Id), stored.DataResponse.Detail.Select(d => d.Bet.Id));

            gioca.KeepPlayingCommand.Execute(null);

            Assert.NotNull(ShownModel<PageListaSchedineSellatixViewModel>());
        }

        [Fact]
        public void GiocaWithAMatchLeftUnpickedShowsAnErrorAndSendsNothing()
        {
            var vm = PlayAllButLast("Serie A - Giornata 38");
            var before = Purchases();

            Gioca();

            // The app reports the missing pick on the console, which stands in for its message
            // dialog.
            Assert.Contains("[ERRORE] Non hai selezionato l'esito dell'evento per tutti gli avvenimenti.", AppHost.Output);
            Assert.Same(vm, ShownModel<PageSchedinaViewModel>());
            Assert.Equal(before, Purchases());
        }

        [Fact]
        public void DashboardFromTheMenuListsCouponsAndPrizesAndOpensACoupon()
        {
            AppHost.Login();
            CouponTabError();
            Page page = null;
            var key = new object();
            // Uses a fresh object as the subscriber key so this handler can be removed without
            // touching other subscribers. The page is expected to be sent during OnItemSelected,
            // before the Unsubscribe call.
            MessagingCenter.Subscribe<Page, Page>(key, "RequestChangePage", (s, p) => page = p);
            var menu = new NavigationMasterPageViewModel();
            menu.OnItemSelected(Application.Current.MainPage, menu.Items.First(i => i.Name == "Sellatix"));
            MessagingCenter.Unsubscribe<Page, Page>(key, "RequestChangePage");

            Assert.IsType<DashboardMainViewVertical>(page);
            var premi = (StackLayout)page.FindByName("Premi");
            // The prizes stack is expected to hold more than one child once loaded. The hidden
            // "LoaderSchedine" indicator marks that the coupon previews are in.
            Assert.True(AppHost.WaitFor(() => premi.Children.Count > 1 && !((ActivityIndicator)page.FindByName("LoaderSchedine")).IsVisible));
            var previews = ((StackLayout)page.FindByName("Schedine")).Descendants().OfType<PreviewFantaschedina>().ToList();
            Assert.Equal(ServerCoupons(), previews.Select(p => ((PreviewSchedinaViewModel)p.BindingContext).Coupon.Name));
            var texts = premi.Descendants().OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("Classifica Annuale", texts);
            Assert.Contains("Maglia ufficiale", texts);
            Assert.DoesNotContain("Non ci sono premi attualmente", texts);

            ((TapGestureRecognizer)previews[0].GestureRecognizers[0]).SendTapped(previews[0]);

            Assert.Same(((PreviewSchedinaViewModel)previews[0].BindingContext).Coupon, ShownModel<PageSchedinaViewModel>().Coupon);
        }
    }
}
