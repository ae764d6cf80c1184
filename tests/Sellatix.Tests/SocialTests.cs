/*
 * Runs the social pages (leagues, league picker, member search, news, credits, tutorial) through
 * their view models against App.Server and checks what reaches the screen and the output log. Each
 * test logs in first, opens a page through the Shell helpers, and polls with AppHost.WaitFor
 * because loading is asynchronous. Error paths are checked by noting the log length before the
 * action and searching only the text written after it. UnknownPlayer keeps the session token but
 * swaps the user id, so later calls get server errors.
 */
using System.Linq;
using Sellatix.Communication;
using Sellatix.Communication.Services.Content;
using Sellatix.Communication.Services.Friends;
using Sellatix.Communication.Services.Groups;
using Sellatix.Mvvm;
using Sellatix.Pages;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Xunit;

namespace Sellatix.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Reads a public property by reflection, for item types the tests do not reference.
        /// GetProperty returns null for a missing name, so a wrong name fails with
        /// NullReferenceException.
        /// </summary>
        static object Get(object o, string property) => o.GetType().GetProperty(property).GetValue(o);

        /// <summary>
        /// The mark is an earlier AppHost.Output.Length, so only log text written after it is
        /// searched, and older messages cannot satisfy a check.
        /// </summary>
        static string Since(int mark) => AppHost.Output.Substring(mark);

        /// <summary>
        /// Asks the server directly, outside the view models, whether the follow went through.
        /// </summary>
        static bool Follows(int id)
        {
            var task = App.Server.Execute<IsFollowerRespose>(new IsFollower(1, App.Server.Session.Token, id));
            // The test fails here on a timeout, before Result could block.
            Assert.True(AppHost.WaitFor(() => task.IsCompleted));
            return task.Result.DataResponse.is_following == 1;
        }

        /// <summary>Makes the server answer with errors: its calls then carry an unknown player.</summary>
        static void UnknownPlayer() => App.Server.SetSession(new Session { UserId = 999, Token = App.Server.Session.Token, LoginInformation = App.Server.Session.LoginInformation });

        [Fact]
        public void LeaguesListMembersAndOpenAProfile()
        {
            Shell.Login();
            var list = Shell.Open<PageLegheViewModel>("Leghe");
            Assert.True(AppHost.WaitFor(() => list.Items.Count > 0));
            Assert.Equal(new[] { "Amici del bar" }, list.Items.Select(i => ((PageListViewViewModel.DisplayItem)i).Display));

            // Tapping the league pushes its page, which loads members asynchronously and takes the
            // league name as title.
            Shell.Tap(Shell.Shown, list.Items[0]);
            var lega = (PageLegaViewModel)Shell.Shown.BindingContext;
            Assert.True(AppHost.WaitFor(() => lega.Items.Count == 3 && Shell.Title == "Amici del bar"));
            Assert.Equal(new[] { "Mario", "Luigi", "Daria" }, lega.Items.Select(u => ((GetDetailResponse.User)u).name));

            Shell.Tap(Shell.Shown, lega.Items[1]);
            Assert.Equal(2, ((PageUserProfileViewModel)Shell.Shown.BindingContext).PlayerId);
            // Going back must show the same view model instance, and for 1500 ms it must not load
            // the members again and append duplicates.
            Shell.Master.SendBackButtonPressed();
            Assert.Same(lega, Shell.Shown.BindingContext);
            Assert.False(AppHost.WaitFor(() => lega.Items.Count > 3, 1500));

            var mark = AppHost.Output.Length;
            UnknownPlayer();
            Shell.Open<PageLegheViewModel>("Leghe");
            Assert.True(AppHost.WaitFor(() => Since(mark).Contains("[ERRORE] Giocatore inesistente")));
            // After the error, no data-loading message may follow within 500 ms.
            Assert.False(AppHost.WaitFor(() => Since(mark).Contains("acquisizione dei dati"), 500));
        }

        [Fact]
        public void LeaguePickerSetsTheLeagueAndGoesBack()
        {
            Shell.Login();
            // The picker is pushed inside a modal NavigationPage so that it has a page to pop back
            // to.
            var root = new NavigationPage(new ContentPage());
            Application.Current.MainPage.Navigation.PushModalAsync(root);
            var picker = (ContentPage)ViewFactory.CreatePage(typeof(PageSelectLegaViewModel));
            var vm = (PageSelectLegaViewModel)picker.BindingContext;
            root.PushAsync(picker);
            Assert.True(AppHost.WaitFor(() => vm.Items.Count > 0));

            Shell.Tap(picker, vm.Items[0]);

            // Tapping the first league stores its group id, 5 here, and pops the picker, leaving
            // only the root page.
            Assert.Equal(5, vm.SelectedGroupId);
            Assert.True(AppHost.WaitFor(() => root.Navigation.NavigationStack.Count == 1));
            // Removes the modal so that later tests start from the main page.
            Application.Current.MainPage.Navigation.PopModalAsync();
        }

        [Fact]
        public void MemberSearchListsSearchesFollowsAndOpensProfiles()
        {
            Shell.Login();
            Shell.Dashboard.SearchMember.Execute(null);
            var page = Shell.Shown;
            var vm = (PageRicercaMembroViewModel)page.BindingContext;
            // Waits for at least four members and for loading to end before scrolling.
            Assert.True(AppHost.WaitFor(() => vm.Items.Count >= 4 && !vm.IsBusy));
            var first = Get(vm.Items[0], "PlayerId");
            // Showing the last row asks for the next page, and no PlayerId may then appear twice.
            vm.OnItemAppearing(vm.Items.Last());
            Assert.True(AppHost.WaitFor(() => !vm.IsBusy));
            Assert.Equal(vm.Items.Count, vm.Items.Select(i => Get(i, "PlayerId")).Distinct().Count());

            var entry = Shell.Find<Entry>(page.Content);
            entry.Text = "to";
            // A plain 800 ms wait, since the condition is never true, which lets the delayed
            // search for "to" run.
            AppHost.WaitFor(() => false, 800);
            Assert.Empty(vm.Items);
            // A letter typed while the search waits is searched too.
            entry.Text = "ros";
            AppHost.WaitFor(() => false, 100);
            entry.Text = "ross";
            // Only the final text "ross" counts, and it gives one member.
            Assert.True(AppHost.WaitFor(() => vm.Items.Count == 1 && !vm.IsBusy));
            Assert.Equal("MARIO", Get(vm.Items[0], "Nome"));
            entry.Text = "toa";
            Assert.True(AppHost.WaitFor(() => vm.Items.Count == 1 && !vm.IsBusy));
            var toad = vm.Items[0];
            Assert.Equal("TOMMASO", Get(toad, "Nome"));

            var mark = AppHost.Output.Length;
            var follow = (Command)Get(toad, "Follow");
            // The answer to the confirmation prompt is queued before Execute, because the command
            // shows the prompt and waits for it.
            AppHost.Answer("Sì");
            follow.Execute(4);
            Assert.True(AppHost.WaitFor(() => Since(mark).Contains("[OK] Stai seguendo questo giocatore")));
            Assert.Contains("Vuoi seguire questo giocatore?", Since(mark));
            Assert.True(Follows(4));
            AppHost.Answer("Sì");
            // The same command now unfollows, since the player is already followed.
            follow.Execute(4);
            Assert.True(AppHost.WaitFor(() => Since(mark).Contains("[OK] Non stai più seguendo questo giocatore.")));
            Assert.Contains("Non vuoi seguirlo più?", Since(mark));
            Assert.False(Follows(4));

            AppHost.Answer("Sì");
            // Id 1 is the logged-in player, and the server refuses a self-follow.
            follow.Execute(1);
            Assert.True(AppHost.WaitFor(() => Since(mark).Contains("[ERRORE] Non puoi seguire te stesso")));

            Shell.Tap(page, toad);
            Assert.Equal(4, ((PageUserProfileViewModel)Shell.Shown.BindingContext).UserId);

            // A cleared box lists all members again from the first, whatever was scrolled before.
            entry.Text = "";
            Assert.True(AppHost.WaitFor(() => vm.Items.Count > 0 && !vm.IsBusy));
            // After clearing, the list restarts at the first member with Index 0, the same one
            // seen before scrolling.
            Assert.Equal((first, 0), (Get(vm.Items[0], "PlayerId"), Get(vm.Items[0], "Index")));
        }

        [Fact]
        public void NewsListsTitlesShowsOneAndReportsErrors()
        {
            Shell.Login();
            var list = Shell.Open<PageNewsListViewModel>("News");
            Assert.True(AppHost.WaitFor(() => list.Items.Count == 3));
            Assert.Equal("Benvenuto in Sellatix", ((PageListViewViewModel.DisplayItem)list.Items[0]).Display);

            Shell.Tap(Shell.Shown, list.Items[0]);
            var news = (PageNewsViewModel)Shell.Shown.BindingContext;
            Assert.Equal("Benvenuto in Sellatix", Shell.Title);
            // The news body is handed to the WebView as raw HTML.
            Assert.Equal("<p>Pronostica le partite e scala le classifiche!</p>", ((HtmlWebViewSource)Shell.Find<WebView>(Shell.Shown.Content).Source).Html);

            var mark = AppHost.Output.Length;
            UnknownPlayer();
            var failed = Shell.Open<PageNewsListViewModel>("News");
            Assert.True(AppHost.WaitFor(() => Since(mark).Contains("[ERRORE] Giocatore inesistente")));
            // A failed load leaves the new list empty.
            Assert.Empty(failed.Items);
        }

        [Fact]
        public void CreditsShowTheOffersAndReportErrors()
        {
            Shell.Login();
            var vm = Shell.Open<PageCreditsViewModel>("Crediti");
            Assert.True(AppHost.WaitFor(() => vm.Items.Count == 2));
            Assert.Equal("Crediti", Shell.Title);
            var offers = vm.Items.Cast<GetCreditsResponse.CreditOffer>().ToList();
            Assert.Equal(new[] { "Condividi su Facebook", "Invita un amico: codice invito MARIO" }, offers.Select(o => o.description));
            Assert.Equal(new[] { 1.0, 5.0 }, offers.Select(o => o.credit));
            // The ListView must be bound to the view model's own collection instance.
            Assert.Same(vm.Items, Shell.Find<ListView>(Shell.Shown.Content).ItemsSource);

            var mark = AppHost.Output.Length;
            UnknownPlayer();
            Shell.Open<PageCreditsViewModel>("Crediti");
            Assert.True(AppHost.WaitFor(() => Since(mark).Contains("[ERRORE] Giocatore inesistente")));
        }

        [Fact]
        public void TutorialOpensTheCouponsAndTheMainPage()
        {
            Shell.Login();
            var vm = Shell.Open<PageTutorialViewModel>("Benvenuto");
            Assert.IsType<PageTutorial>(Shell.Shown);

            vm.GiocaSubitoCommand.Execute(null);
            Assert.IsType<PageListSchedineView>(Shell.Shown);

            var master = Shell.Master;
            // Opening login replaces MainPage with a new MasterPage, not the one shown before.
            vm.OpenLoginCommand.Execute(null);
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.NotSame(master, Application.Current.MainPage);
        }
    }
}
