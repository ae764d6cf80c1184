/*
 * Tests the betting tab, the Fantabetting slip builder and the Riepilogo list of played slips,
 * mostly as user "luigi". Pages opened from the side menu are caught through the
 * "RequestChangePage" message that Shown listens to while a tap runs. Choices that the app asks
 * for in dialogs are queued in advance with AppHost.Answer, because the app reads its answers from
 * console input. Riepilogo gives a logged-in summary page whose two lists have both loaded, and
 * the slip summary test builds on it.
 */
using System;
using System.Linq;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Communication.Services.Register;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using Sellatix.Pages;
using Sellatix.Settings;
using Xamarin.Forms;
using Xunit;

namespace Sellatix.Tests
{
    public class FantabettingTests
    {
        static TabbedDashboard Dashboard => (TabbedDashboard)((NavigationPage)((MasterPage)Application.Current.MainPage).Detail).CurrentPage;

        /// <summary>
        /// The tap delegate itself is the subscriber key, so the handler is removed after the tap
        /// runs. The result is the last page sent during the tap, or null if none was sent while it
        /// ran.
        /// </summary>
        static Page Shown(Action tap)
        {
            Page shown = null;
            MessagingCenter.Subscribe<Page, Page>(tap, "RequestChangePage", (s, p) => shown = p);
            tap();
            MessagingCenter.Unsubscribe<Page, Page>(tap, "RequestChangePage");
            return shown;
        }

        /// <summary>
        /// First throws if no menu row has that name.
        /// </summary>
        static Page FromMenu(string name)
        {
            var menu = new NavigationMasterPageViewModel();
            return Shown(() => menu.OnItemSelected(Application.Current.MainPage, menu.Items.First(i => i.Name == name)));
        }

        /// <summary>
        /// Both the slip page and its summary keep their buttons and totals in the footer of a
        /// ListView named "MainList".
        /// </summary>
        static Element Footer(Page page) => page.FindByName<ListView>("MainList").FooterElement;

        /// <summary>
        /// Clicks the first button under the element whose text is exactly the given text, and
        /// throws if there is none.
        /// </summary>
        static void Tap(Element view, string text) => view.Descendants().OfType<Button>().First(b => b.Text == text).SendClicked();

        // Earlier logins' MasterPages would also show the pages sent and run their appearing work.
        static void Login(string user = "luigi", string password = "luigi123")
        {
            // On the first test no app exists yet, and `?.` makes the pattern fail instead of
            // throwing.
            if (Application.Current?.MainPage is MasterPage old)
                MessagingCenter.Unsubscribe<Page, Page>(old, "RequestChangePage");
            AppHost.Login(user, password);
        }

        /// <summary>
        /// Both lists must have items and the page must be idle before the test reads them, because
        /// they load after the page opens.
        /// </summary>
        static PageListRiepilogoViewModel Riepilogo(out Page page)
        {
            Login();
            page = FromMenu("Riepilogo");
            var vm = (PageListRiepilogoViewModel)page.BindingContext;
            Assert.True(AppHost.WaitFor(() => vm.Sellatix.Items.Count > 0 && vm.Fantabetting.Items.Count > 0 && !vm.IsWorking));
            return vm;
        }

        [Fact]
        public void TabShowsThePlayersBettingPages()
        {
            Login();
            Dashboard.OnTapClick.Execute("4");
            // Single fails if the container holds no betting view model or more than one.
            var vm = Dashboard.FindByName<Layout<View>>("PageContainer").Children.Select(c => c.BindingContext).OfType<PageListaSchedineFantabettingViewModel>().Single();
            Assert.True(AppHost.WaitFor(() => vm.Source?.Length > 0 && !vm.IsWorking));
            // PlayerId=2 is luigi's id. Skip=0 and Take=15 mark the first page of results.
            Assert.Matches("^https://predictions.example/api/betting\\?AppType=Android&SiteId=1&PlayerId=2&Skip=0&Take=15&Key=.+", vm.Source);

            vm.ChangePage.Execute("1");

            Assert.Matches("^https://predictions.example/api/betting/exchange\\?.*PlayerId=2&.*Key=.+", vm.Source);
            // IsWorking is already true when ChangePage returns, so loading the exchange address
            // starts before any pumping of the main loop.
            Assert.True(vm.IsWorking);
            Assert.True(AppHost.WaitFor(() => !vm.IsWorking));
        }

        [Fact]
        public void SlipMultipliesOddsAndPlaysAfterTheSummary()
        {
            Login();
            CouponsTests.CouponTabError();
            var page = FromMenu("Fantabetting");
            var vm = (PageGeneraSchedinaFantabettingViewModel)page.BindingContext;
            var matches = AppHost.Await(App.Server.Execute<CouponsResponse>(new CouponsRequest(App.Server.Session.UserId, App.Server.Session.Token))).DataResponse.SelectMany(c => c.Detail);
            Assert.True(AppHost.WaitFor(() => vm.Items.Count >= 2));
            // The slip lists every match of every coupon, flattened in the server's coupon order.
            Assert.Equal(matches.Select(m => m.Id), vm.Items.Select(i => i.Match.Id));
            Tap(Footer(page), "GIOCA LA SCHEDINA");
            // With no match picked the error must be the last thing written to the console.
            Assert.EndsWith("[ERRORE] Non hai selezionato nessun avvenimento.", AppHost.Output.TrimEnd());

            var list = page.FindByName<ListView>("MainList");
            // The first row takes the first outcome, the second row the second: all quotas read the same.
            foreach (var (row, choice) in vm.Items.Take(2).Select((r, i) => (r, i)))
            {
                // Each selection opens a dialog that reads the queued answers in order. The first
                // selection picks the market and the second picks the outcome. The answer is
                // choice + 1 because the options are numbered from 1, while SelectedIndex counts
                // from 0: row 0 answers "1" and must end with SelectedIndex 0.
                AppHost.Answer("Fin. 1X2");
                list.SelectedItem = row;
                AppHost.Answer("Esito dell'evento");
                AppHost.Answer($"{choice + 1}");
                list.SelectedItem = row;
                Assert.True(AppHost.WaitFor(() => row.SelectedIndex == choice));
            }
            // The outcome list the app printed must show option 2 as X with its odds.
            Assert.Contains("  2) X 2.13", AppHost.Output);
            // Only "7" is expected to be kept as given. After "1" and after the non-number "tanti"
            // the amount is expected to read 2, and an invalid-amount error must have been
            // printed.
            foreach (var stake in new[] { "7", "1", "tanti" })
            {
                AppHost.Answer(stake);
                Tap(Footer(page), "CAMBIA IMPORTO");
                Assert.Equal(stake == "7" ? 7 : 2, vm.Importo);
            }
            Assert.Contains("[ERRORE] L'importo inserito non è valido", AppHost.Output);
            // The total odds are the product of the two picked odds, and the payout is that
            // product times the stake of 2. For example, odds of 2.00 and 1.50 give 3.00 and a
            // payout of 6.00. The comparison allows 6 decimal places of difference.
            var odds = vm.Items[0].Quota * vm.Items[1].Quota;
            Assert.Equal(odds, vm.Quota, 6);
            Assert.Equal(odds * 2, vm.Vincita, 6);

            Tap(Footer(page), "GIOCA LA SCHEDINA");

            // Playing opens exactly one modal page, the summary, which must be confirmed before
            // anything is sent.
            var summary = Assert.IsType<PageRiepilogoSchedinaFantabetting>(Application.Current.MainPage.Navigation.ModalStack.Single());
            Assert.Equal($"Avvenimenti 2 Quota totale {odds:0.00} Importo 2.00 Vincita FC {odds * 2:0.00}",
                string.Join(" ", Footer(summary).Descendants().OfType<Label>().Select(l => l.Text)));
            Tap(Footer(summary), "CONFERMA");
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("[OK] Schedina giocata con successo!")));
            // After success the modal closes and the slip page is still the one shown.
            Assert.True(AppHost.WaitFor(() => Application.Current.MainPage.Navigation.ModalStack.Count == 0));
            Assert.Same(page, Shell.Shown);
        }

        [Fact]
        public void PlayedListShowsSlipsAndBankroll()
        {
            var vm = Riepilogo(out var page);
            var slip = vm.Sellatix.Items.First(i => i.Item.SellatixId == 78);
            // Slip 78 is expected to carry the coupon's image and 3 correct picks.
            Assert.Equal(("https://game.example/img/coupons/1.png", 3), (slip.ImageUrl, slip.Indovinati.Value));
            Assert.Equal("-8.00", vm.Fantabetting.Balance);
            var bet = vm.Fantabetting.Items.Single();
            // A loss is shown with a negative balance in Config.RedColor.
            Assert.Equal(("34 Puntata -8.00", Config.RedColor), ($"{bet.Item.Id} {bet.Item.Type} {bet.Item.Balance}", bet.ProfittoPerdita));
            Tap(((ContentPage)page).Content, "FANTABETTING");
            Assert.True(vm.IsFantabetting && page.FindByName<View>("BettingStack").IsVisible);
            // lblNotVisible starts visible and is expected to hide once the betting data is shown.
            Assert.True(AppHost.WaitFor(() => !page.FindByName<Label>("lblNotVisible").IsVisible));
            var bankroll = (StackLayout)page.FindByName<StackLayout>("BettingStack").Children[0];
            Assert.True(bankroll.IsVisible);
            Assert.Equal("-8.00", ((Label)bankroll.Children[1]).Text);
        }

        [Fact]
        public void PlayedListPagesAndSaysNoData()
        {
            AppHost.Start();
            // Ticks modulo 9999999 gives a name unlikely to be taken already, so each run
            // registers a new account with no earlier purchases.
            var name = "riep" + DateTime.Now.Ticks % 9999999;
            AppHost.Await(App.Server.Execute<RegisterResponse>(new RegisterRequest { name = name, username = name, email = name + "@mail.example", password = "segreta1", password_confirmation = "segreta1" }));
            Login(name, "segreta1");
            for (int i = 0; i < 16; i++)
            {
                var buy = new CouponsPurchaseRequest(App.Server.Session.UserId, App.Server.Session.Token) { CouponId = 4, ImportoGiocato = 0.5 };
                // Each purchase picks one result per detail: ResultId = m * 10 + 1, so detail 41
                // gets result 411.
                foreach (var m in new[] { 41, 42, 43 })
                    buy.Results.Add(new CouponsPurchaseRequest.ResultsDescriptor { CouponDetailId = m, ResultId = m * 10 + 1 });
                AppHost.Await(App.Server.Execute(buy));
            }
            var page = FromMenu("Riepilogo");
            var vm = (PageListRiepilogoViewModel)page.BindingContext;
            // The list first loads 15 of the 16 purchases, so one more page is needed.
            Assert.True(AppHost.WaitFor(() => vm.Sellatix.Items.Count == 15 && !vm.IsWorking));

            // Reporting the last row as appearing is what asks for the next page. It brings the
            // 16th row and then shows lblNotVisible, since nothing is left to load.
            vm.OnItemAppearing(vm.Sellatix.Items.Last());

            Assert.True(AppHost.WaitFor(() => vm.Sellatix.Items.Count == 16));
            Assert.True(page.FindByName<Label>("lblNotVisible").IsVisible);
        }

        [Fact]
        public void SlipSummaryShowsPredictionBetOrError()
        {
            var list = Riepilogo(out _);
            var bet = list.Fantabetting.Items[0];
            // Opens a summary with the given tap and returns the view model of the page that was
            // sent.
            PageSchedinaRiepilogoViewModel Open(Action tap) => (PageSchedinaRiepilogoViewModel)Shown(tap).BindingContext;

            var s = Open(() => list.Sellatix.Items.First(i => i.Item.SellatixId == 78).GoToRiepilogo.Execute(null));
            Assert.True(AppHost.WaitFor(() => s.Items.Count > 0));
            Assert.Equal(("Serie A ", " Giornata 37"), (s.Title, s.Subtitle));
            Assert.Equal(new[] { "Roma 1 OK", "Inter X OK", "Juventus 1 OK" }, s.Items.Select(i => $"{i.SquadraA} {i.Giocata} {i.Esito}"));

            var f = Open(() => bet.GoToRiepilogo.Execute(null));
            Assert.True(AppHost.WaitFor(() => f.Items.Count > 0));
            Assert.Equal(("Puntata", "3.50", "0.00", 8), (f.Title, f.Quota, f.Punti, f.Crediti));
            Assert.Equal("Roma 2 ", f.Items.Select(i => $"{i.SquadraA} {i.Giocata} {i.Esito}").Single());

            // Changing the bet's id makes the next summary request ask for a slip the server must
            // report as not found.
            bet.Item.Id = "999";
            Open(() => bet.GoToRiepilogo.Execute(null));
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("[ERRORE] Schedina non trovata")));
        }
    }
}
