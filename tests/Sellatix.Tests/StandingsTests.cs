/*
 * Checks the standings tab, the standings list and player profiles against figures fetched
 * straight from App.Server with Await. Dashboard and Shown walk the page tree and reach
 * TabbedDashboard's private LastPage field to find the page on screen. Texts gathers every Label
 * text under an element, so assertions can look for values anywhere on a page. AssertRows is used
 * by both standing tests: it scrolls a view model's list to its end and compares the rows with the
 * server's full list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Sellatix.Communication.Services.Profile;
using Sellatix.Communication.Services.Standings;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using Sellatix.Pages;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Xunit;
using Row = Sellatix.Communication.Services.Standings.GetDetailResponse.DataDefinition;
using static Sellatix.Tests.AppHost;

namespace Sellatix.Tests
{
    public class StandingsTests
    {
        /// <summary>
        /// The casts assume MainPage is a MasterPage whose Detail is a NavigationPage showing the
        /// TabbedDashboard, and any other layout throws InvalidCastException.
        /// </summary>
        static TabbedDashboard Dashboard() => (TabbedDashboard)((NavigationPage)((MasterPage)Application.Current.MainPage).Detail).CurrentPage;

        /// <summary>
        /// Reads a private field by name, so renaming it breaks every test that uses Shown.
        /// </summary>
        static ContentPage Shown() => (ContentPage)typeof(TabbedDashboard).GetField("LastPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dashboard());

        /// <summary>
        /// Depth-first over logical children: a Label adds its own text, other elements add only
        /// their children's texts.
        /// </summary>
        static IEnumerable<string> Texts(Element e) => (e is Label l ? new[] { l.Text } : new string[0])
            .Concat(((IElementController)e).LogicalChildren.SelectMany(Texts));

        static GetListResponse.DataDefinition[] Standings(bool? fantabetting) =>
            Await(App.Server.Execute<GetListResponse>(new GetListRequest(App.Server.Session.UserId, App.Server.Session.Token) { Fantabetting = fantabetting })).DataResponse;

        /// <summary>
        /// Take = 1000 fetches the whole standing in one call, as the reference for the paged list.
        /// </summary>
        static Row[] ServerRows(int standingId) =>
            Await(App.Server.Execute<GetDetailResponse>(new GetDetailRequest(0, App.Server.Session.Token, standingId) { Take = 1000 })).DataResponse;

        // First page and my position, then scrolls to the last row until the server has no more.
        static void AssertRows(Row[] expected, IList<object> items, Func<int> myPosition, Func<bool> busy, Action<object> appearing)
        {
            // Single throws unless the session player appears exactly once in the expected rows.
            var mine = expected.Single(r => r.Player.Id == App.Server.Session.UserId);
            Assert.True(AppHost.WaitFor(() => items.Count > 0 && myPosition() == mine.Position && !busy()));
            // One scroll per 15-row page plus spares. With 40 rows that is 4 scrolls: two reach 30
            // and 40 rows, and the rest prove nothing is added past the end.
            for (int i = 0; i < 2 + expected.Length / 15; i++)
            {
                appearing(items.Last());
                Assert.True(AppHost.WaitFor(() => !busy()));
            }
            // Joining position and nickname checks both order and content in one comparison.
            Assert.Equal(expected.Select(r => r.Position + r.Player.NickName), items.Cast<Row>().Select(r => r.Position + r.Player.NickName));
            // Rows alternate colour by position parity: even positions get "#0d2136", odd ones
            // "#002f5d".
            Assert.All(items.Cast<Row>(), r => Assert.Equal(r.Position % 2 == 0 ? "#0d2136" : "#002f5d", r.RowColor));
        }

        [Fact]
        public void StandingsTabSwitchesTabsAndPeriodsShowsGoldenGoalPositionAndProfile()
        {
            AppHost.Login();
            // Tab "1" opens the full standings page.
            Dashboard().OnTapClick.Execute("1");
            var page = (PageClassificheCompleta)Shown();
            var vm = (PageClassificaCompletaViewModel)page.BindingContext;
            var list = ((Grid)page.Content).Children.OfType<ListView>().Single();
            var web = ((Grid)page.Content).Children.OfType<WebView>().Single();
            void Check(bool fb, string period)
            {
                // Picks the standing of the given kind whose upper-cased name contains the period
                // word.
                var standing = Standings(fb).Single(s => s.Name.ToUpper().Contains(period));
                AssertRows(ServerRows(standing.Id), vm.Items, () => vm.MyPosition, () => vm.IsBusy, vm.OnItemAppearing);
                // Rows are SellaTix rows exactly when the fantabetting page is not shown.
                Assert.All(vm.Items.Cast<Row>(), r => Assert.Equal(!fb, r.IsSellaTix));
                Assert.Contains($"SEI IN {vm.MyPosition}° POSIZIONE", Texts(((IListViewController)list).HeaderElement));
                Assert.True(list.IsVisible && !web.IsVisible);
            }

            Check(false, "ANNUALE");
            // A second choice while the first still loads shows only the second standing: the
            // annual page asked for by a scroll, and the first standing's position, are dropped.
            vm.ChangeSelection.Execute("0");
            // The first page holds 15 rows, and scrolling then starts a second request that is
            // still running at the switch.
            Assert.True(AppHost.WaitFor(() => vm.Items.Count == 15 && !vm.IsBusy));
            vm.OnItemAppearing(vm.Items.Last());
            vm.ChangeSelection.Execute("1");
            Check(false, "MENSILE");
            // Page "1" is the fantabetting side, as the following Check(true, …) shows.
            vm.ChangePage.Execute("1");
            Check(true, "MENSILE");
            vm.ChangeSelection.Execute("0");
            Check(true, "ANNUALE");

            vm.ChangeSelection.Execute("0");
            var request = typeof(PageClassificaCompletaViewModel).GetField("Request", BindingFlags.NonPublic | BindingFlags.Instance);
            // Waits until the private Request field is set, so a load is in progress.
            Assert.True(AppHost.WaitFor(() => request.GetValue(vm) != null));
            // One more step of the main loop asks for the position in that standing.
            var steps = 0;
            // The condition is false on its first evaluation and true on the second, so exactly
            // one more loop step runs before the page switch.
            AppHost.WaitFor(() => steps++ > 0);
            vm.ChangePage.Execute("0");
            Check(false, "ANNUALE");
            // Selection "2" swaps the list for the golden goal web page.
            vm.ChangeSelection.Execute("2");
            Assert.True(web.IsVisible && !list.IsVisible);
            var url = ((UrlWebViewSource)web.Source).Url;
            Assert.Contains("/coupons/getgoldengoal?", url);
            // Fetches the same URL with a fresh HttpClient to confirm that the server page exists.
            Assert.Contains("GOLDEN GOAL", Await(new HttpClient().GetStringAsync(url)));

            vm.ChangeSelection.Execute("0");
            Check(false, "ANNUALE");
            var other = vm.Items.Cast<Row>().First(r => r.Player.Id != App.Server.Session.UserId);
            // Selecting a row opens that player's profile.
            list.SelectedItem = other;
            Assert.IsType<PageUserProfile>(Shown());
            Assert.Equal(other.Player.Id, ((PageUserProfileViewModel)Shown().BindingContext).PlayerId);
        }

        [Fact]
        public void StandingsListOpensAStandingWithRowsPagingPositionAndProfile()
        {
            AppHost.Login();
            var master = (MasterPage)Application.Current.MainPage;
            var menu = (NavigationMasterPageViewModel)master.Master.BindingContext;
            // Opens "Classifiche" through the menu's view model, as a tap on the menu would.
            menu.OnItemSelected(master.Master, menu.Items.Single(i => i.Name == "Classifiche"));
            var listPage = (PageListView)Shown();
            var listVm = (PageClassificheViewModel)listPage.BindingContext;
            var standings = Standings(null);
            // The list must show every standing the server returns, in the same order.
            Assert.True(AppHost.WaitFor(() => listVm.Items.Count == standings.Length));
            Assert.Equal(standings.Select(s => s.Name), listVm.Items.Cast<PageListViewViewModel.DisplayItem>().Select(d => d.Display));

            ((ListView)listPage.Content).SelectedItem = listVm.Items[0];
            var page = (PageClassifica)Shown();
            var vm = (PageClassificaViewModel)page.BindingContext;
            Assert.Equal(standings[0].Name, page.Title);
            AssertRows(ServerRows(standings[0].Id), vm.Items, () => vm.MyPosition, () => vm.IsBusy, vm.OnItemAppearing);

            var other = vm.Items.Cast<Row>().First(r => r.Player.Id != App.Server.Session.UserId);
            ((ListView)page.Content).SelectedItem = other;
            Assert.Equal(other.Player.Id, ((PageUserProfileViewModel)Shown().BindingContext).PlayerId);
        }

        [Fact]
        public void ProfileShowsTheServersFiguresForMeOrAMemberAndServerErrors()
        {
            AppHost.Login();
            void Check(int playerId)
            {
                var page = Shown();
                var vm = (PageUserProfileViewModel)page.BindingContext;
                // Waits until the profile has loaded and is no longer working before reading the
                // labels.
                Assert.True(AppHost.WaitFor(() => vm.SellatixMensile != null && !vm.IsWorking));
                var stats = Await(App.Server.Execute<GetPlayerStatisticsResponse>(new GetPlayerStatisticsRequest(playerId, App.Server.Session.Token))).ResponseData;
                var texts = Texts(page.Content).ToList();
                Assert.Contains($"{stats.sellatix.positions.annuale}°", texts);
                Assert.Contains($"{stats.sellatix.positions.mensile}°", texts);
                Assert.Contains($"{stats.sellatix.pointlist.annuale.punti.num}", texts);
                Assert.Contains($"{stats.fantabetting.annuale.ElementoClassifica_Position}°", texts);
                Assert.Contains($"{stats.fantabetting.annuale.ElementoClassifica_Punti} FC", texts);
                Assert.Contains($"{stats.fantabetting.annuale.ElementoClassifica_FB_Have} FC", texts);
                // Scudetti under the scudetto, stelle under the picture the standings use for them.
                var grid = (Grid)page.Descendants().OfType<GridStatistiche>().First().Content;
                // Finds the Label in row 2 of the column holding the picture with that URL. Single
                // throws unless exactly one image and one label match.
                string Under(string picture) => grid.Children.OfType<Label>().Single(l => Grid.GetRow(l) == 2 &&
                    Grid.GetColumn(l) == Grid.GetColumn(grid.Children.OfType<AdvanceImage>().Single(i => i.ImageUrl == picture))).Text;
                var points = stats.sellatix.pointlist.annuale;
                Assert.Equal(($"{points.scudetto.num}", $"{points.stella.num}"), (Under("scudetto.png"), Under("moneta.png")));
            }
            // The page-creation callback sets both PlayerId and UserId before the page is shown.
            void Open(int id) => App.ChangePage(ViewFactory.CreatePage(typeof(PageUserProfileViewModel), (v, p) =>
                ((PageUserProfileViewModel)v).PlayerId = ((PageUserProfileViewModel)v).UserId = id) as Page);

            // Tab "3" shows the logged-in player's own profile.
            Dashboard().OnTapClick.Execute("3");
            Check(App.Server.Session.UserId);
            Open(2);
            Check(2);
            // A player in no fantabetting standing, whose figures come as an empty array.
            Open(4);
            var toad = (PageUserProfileViewModel)Shown().BindingContext;
            Assert.True(AppHost.WaitFor(() => toad.SellatixAnnuale != null && !toad.IsWorking));
            // Empty fantabetting figures leave FantabettingAnnuale null, while the SellaTix
            // figures still load.
            Assert.Null(toad.FantabettingAnnuale);
            Open(99);
            Assert.True(AppHost.WaitFor(() => AppHost.Output.Contains("[ERRORE] Giocatore inesistente")));
            // For the unknown id 99 the error is logged and no figures are set.
            Assert.Null(((PageUserProfileViewModel)Shown().BindingContext).SellatixAnnuale);
        }
    }
}
