/*
 * Runs the standings screen: two tabs, three selector buttons, and a list filled page by page.
 * LoadStanding asks the server for the standings of the current tab, keeps the one whose name
 * matches the selection, and stores a GetDetailRequest in Request. LoadMore then fetches the
 * user's own position once, then the next page with that request, and advances its Skip. Request
 * is replaced by every reload, and each async step compares its own copy with the current one,
 * dropping answers meant for a standing no longer shown. IsBusy lets only one page load run at a
 * time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Sellatix.Communication.Services;
using Sellatix.Communication.Services.Standings;
using Sellatix.Helpers;
using Acr.UserDialogs;
using Sellatix.Settings;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Standings tab. The Sellatix/Fantabetting tabs choose which standings the list request
    /// returns; the selector then picks the one whose name contains ANNUALE ("0") or MENSILE
    /// ("1"), whose rows are loaded page by page as on PageClassificaViewModel. "2" shows the
    /// golden-goal page instead of the list.
    /// </summary>
    class PageClassificaCompletaViewModel : PageViewModel
    {
        /// <summary>
        /// int.Parse of the selection indexes this array, so only "0" and "1" are in range;
        /// ChangePage moves "2" back to "0" before reloading.
        /// </summary>
        static readonly string[] SelectionNames = { "ANNUALE", "MENSILE" };

        /// <summary>
        /// The user's own row in the current standing; null means not fetched yet, so
        /// LoadStatistics asks again.
        /// </summary>
        GetDetailResponse.DataDefinition Statistics;
        /// <summary>
        /// Holds GetDetailResponse.DataDefinition rows typed as object; OnItemSelected casts them
        /// back.
        /// </summary>
        ObservableCollection<Object> _items = new ObservableCollection<Object>();
        public ObservableCollection<Object> Items { get { return _items; } set { this.SetProperty(ref _items, value); } }
        int _mypos;
        public Int32 MyPosition { get { return _mypos; } set { this.SetProperty(ref _mypos, value); } }

        public string Title { get { return "Classifiche"; } }

        /// <summary>
        /// The paging request of the current standing, also used by reference to tell stale answers
        /// from current ones.
        /// </summary>
        GetDetailRequest Request;

        private static Color GrayColor = new Color(0.75, 0.75, 0.75, 0.75);
        bool _isSellatix = true;
        string _selection = "0";
        bool _isGoldenGoal;
        string _sourceGoldenGoal;

        /// <summary>
        /// Rows are compared by reference, so the appearance of the last row added asks for the
        /// next page; nothing happens while a load runs or the list is empty.
        /// </summary>
        internal void OnItemAppearing(Object item)
        {
            if (IsBusy || Items.Count == 0) { return; }
            if (Items.Last() == item)
            {
                this.LoadMore();
            }
        }

        internal void OnItemSelected(Object item)
        {
            // Both the user id and the player id of the profile come from the row's Player.Id.
            App.ChangePage(ViewFactory.CreatePage(typeof(PageUserProfileViewModel), (viewModel, page) =>
            {
                (viewModel as PageUserProfileViewModel).UserId = (item as GetDetailResponse.DataDefinition).Player.Id;
                (viewModel as PageUserProfileViewModel).PlayerId = (item as GetDetailResponse.DataDefinition).Player.Id;
            }) as Page);
        }

        public async override void OnViewAppearing()
        {
            base.OnViewAppearing();
            // Only the first appearance, or one after no standing matched, looks the standing up;
            // later appearances ask for one more page from the current Skip.
            if (this.Request == null)
            {
                await this.LoadStanding();
            }
            await this.LoadMore();
        }

        /// <summary>
        /// Empties the list and finds the standing of the current tab and selection. Without a
        /// matching standing Request stays null and nothing is loaded.
        /// </summary>
        async Task LoadStanding()
        {
            // The state is reset before the first await, so a load still running sees a different
            // Request and drops its result.
            Items.Clear();
            Statistics = null;
            MyPosition = 0;
            Request = null;
            try
            {
                // The tab decides which standings come back: IsFantabetting is true when the
                // Sellatix tab is off.
                var response = await App.Server.Execute<GetListResponse>(new GetListRequest(App.Server.Session.UserId, App.Server.Session.Token) { Fantabetting = IsFantabetting });
                if (response.Error.Code != 0)
                {
                    UserDialogs.Instance.ShowError(response.Error.Message, 3000);
                    return;
                }
                // Names are upper-cased first, so "Classifica Mensile" becomes "CLASSIFICA
                // MENSILE" and matches MENSILE for selection "1"; the first match wins.
                var standing = response.DataResponse.FirstOrDefault(s => s.Name.ToUpper().Contains(SelectionNames[int.Parse(_selection)]));
                if (standing != null)
                {
                    this.Request = new GetDetailRequest(0, App.Server.Session.Token, standing.Id);
                }
            }
            catch (Exception ex)
            {
                ex.Report();
                UserDialogs.Instance.ShowError("Si è verificato un errore durante\nl'acquisizione dei dati dal server.", 3000);
            }
        }

        async Task Reload()
        {
            await this.LoadStanding();
            await this.LoadMore();
        }

        /// <summary>
        /// Loads my position in the current standing. An answer that arrives after another
        /// standing was chosen is dropped.
        /// </summary>
        internal async Task LoadStatistics()
        {
            if (Statistics != null) { return; }
            // Callers must ensure Request is set; LoadMore checks it before calling here.
            var request = this.Request;
            try
            {
                var response = await App.Server.Execute<GetDetailResponse>(new GetDetailRequest(App.Server.Session.UserId, App.Server.Session.Token, request.StandingId));
                // Request changed during the await, so this position belongs to another standing.
                if (request != this.Request) { return; }
                if (response.Error.Code != 0)
                {
                    UserDialogs.Instance.ShowError(response.Error.Message, 3000);
                    return;
                }
                // The first row is taken as the user's own; with no rows Statistics stays null and
                // the next page load asks again.
                if (response.RecordsCount > 0)
                {
                    this.Statistics = response.DataResponse[0];
                    MyPosition = Statistics.Position;
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.ShowError("Si è verificato un errore durante la ricezione della tua posizione!", 3000);
            }
        }

        /// <summary>
        /// Loads the next page of the current standing. A page that arrives after another
        /// standing was chosen is dropped, and the current standing's page is loaded instead,
        /// since its own load found this one busy.
        /// </summary>
        internal async Task LoadMore()
        {
            var request = this.Request;
            if (request == null) { return; }
            // The position is awaited first, so Request may change meanwhile; the next line checks
            // again.
            await this.LoadStatistics();
            if (IsBusy || request != this.Request) { return; }
            IsBusy = true;
            try
            {
                // The stored request is sent as is, so its current Skip picks the page.
                var response = await App.Server.Execute<GetDetailResponse>(request);
                if (request != this.Request)
                {
                    // Another standing was chosen meanwhile: this page is not shown.
                }
                else if (response == null)
                {
                    UserDialogs.Instance.ShowError("Si è verificato un errore durante\nl'acquisizione dei dati dal server.", 3000);
                }
                else if (response.Error.Code != 0)
                {
                    UserDialogs.Instance.ShowError(response.Error.Message, 3000);
                }
                else
                {
                    foreach (var r in response.DataResponse)
                    {
                        r.IsSellaTix = this.IsSellatix;
                        // Rows alternate by Position parity: position 2 gets the dark blue,
                        // position 3 the lighter one.
                        r.RowColor = r.Position % 2 == 0 ? Config.BlueDarkColoString : Config.BlueColorstring;
                        Items.Add(r);
                    }
                    // Here this.Request is the same object as request; with Take 20, each page
                    // moves Skip up by 20.
                    this.Request.Skip += this.Request.Take;
                }
            }
            catch (Exception ex)
            {
                ex.Report();
            }
            // Reached after errors too, since the catch swallows them, so the list never stays
            // locked.
            IsBusy = false;
            // The new standing's own LoadMore returned early while this one was busy, so its first
            // page is loaded here.
            if (request != this.Request) { await this.LoadMore(); }
        }

        public Color SellatixTabColor { get { if (this.IsSellatix == false) { return GrayColor; } return Config.BlueColor; } }

        public Color FantabettingTabColor { get { if (this.IsSellatix == true) { return GrayColor; } return Config.BlueColor; } }

        public bool IsFantabetting { get { return _isSellatix == false; } }

        /// <summary>
        /// The tab colours and IsFantabetting derive from this flag, so each is notified.
        /// </summary>
        public bool IsSellatix { get { return _isSellatix; } set { this.SetProperty(ref _isSellatix, value); NotifyPropertyChanged("IsFantabetting"); NotifyPropertyChanged("SellatixTabColor"); NotifyPropertyChanged("FantabettingTabColor"); } }

        /// <summary>
        /// The selected button of the selector is white, the others gray.
        /// </summary>
        public Color Selector0 { get { return _selection == "0" ? Color.White : GrayColor; } }
        public Color Selector1 { get { return _selection == "1" ? Color.White : GrayColor; } }
        public Color Selector2 { get { return _selection == "2" ? Color.White : GrayColor; } }

        public bool IsGoldenGoal { get { return _isGoldenGoal; } set { this.SetProperty(ref _isGoldenGoal, value); } }

        public string SourceGoldenGoal { get { return _sourceGoldenGoal; } set { this.SetProperty(ref _sourceGoldenGoal, value); } }

        /// <summary>
        /// Only updates the selection and its button colours; callers decide whether to reload.
        /// </summary>
        void Select(string selection)
        {
            _selection = selection;
            NotifyPropertyChanged("Selector0");
            NotifyPropertyChanged("Selector1");
            NotifyPropertyChanged("Selector2");
        }

        Command _changePageCommand;
        public Command ChangePage
        {
            get
            {
                if (_changePageCommand == null)
                {
                    _changePageCommand = new Command(async (p) =>
                    {
                        // "0" selects the Sellatix standings, any other value Fantabetting. The
                        // golden goal exists only under Sellatix, so a tab change returns to the list.
                        this.IsSellatix = p.ToString() == "0";
                        if (_selection == "2") { Select("0"); }
                        IsGoldenGoal = false;
                        // Reload resets the list and looks up the standing for the new tab before
                        // loading its first page.
                        await this.Reload();
                    });
                }
                return _changePageCommand;
            }
        }

        Command _changeSelectionCommand;
        public Command ChangeSelection
        {
            get
            {
                if (_changeSelectionCommand == null)
                {
                    _changeSelectionCommand = new Command(async (p) =>
                    {
                        // "0" ANNUALE and "1" MENSILE load that standing; "2" shows the golden-goal
                        // page. Other values change nothing.
                        if (p.ToString() == "0" || p.ToString() == "1")
                        {
                            Select(p.ToString());
                            IsGoldenGoal = false;
                            await this.Reload();
                        }
                        else if (p.ToString() == "2")
                        {
                            Select("2");
                            // The golden-goal page is a web view; its address comes from the
                            // GoldenGoal description plus the session.
                            var request = new BasicUrlRequest(App.Server.Session.UserId, App.Server.Session.Token, Config.WebUrl.GoldenGoal.GetEnumDescription());
                            // Every field the request carries is put in the query string, so the
                            // page receives the same session and paging values as an API call.
                            SourceGoldenGoal = $"{request.Endpoint}?AppType={request.AppType}&SiteId={request.SiteId}&PlayerId={request.PlayerId}&Skip={request.Skip}&Take={request.Take}&Key={request.Key}";
                            // Set after SourceGoldenGoal, so the web view gets the address before
                            // it is shown.
                            IsGoldenGoal = true;
                        }
                    });
                }
                return _changeSelectionCommand;
            }
        }
    }
}
