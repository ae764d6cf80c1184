/*
 * Drives a paged standings list. Each load first fetches the current user's own entry once, then
 * asks for the next page with one shared request whose Skip grows by Take after each good reply.
 * Rows are added to Items with alternating colours, and OnItemAppearing asks for another page when
 * the last row comes into view. IsBusy keeps page loads from overlapping, and loadingStats does
 * the same for the statistics call. IsSellatix, switched by the ChangePage command, picks the
 * highlighted tab and is copied onto rows as they load.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Sellatix.Communication.Services.Standings;
using Acr.UserDialogs;
using Sellatix.Settings;
using Xamarin.Forms;
using Sellatix.Mvvm.Controls;

namespace Sellatix.Mvvm
{
    class PageClassificaViewModel : PageViewModel
    {
        GetDetailResponse.DataDefinition _statistics;
        /// <summary>
        /// Setting a new value also copies its Position into MyPosition.
        /// </summary>
        public GetDetailResponse.DataDefinition Statistics { get { return _statistics; } set { if (this.SetProperty(ref _statistics, value)) MyPosition = _statistics.Position; } }
        ObservableCollection<Object> _items = new ObservableCollection<Object>();
        public ObservableCollection<Object> Items { get { return _items; } set { this.SetProperty(ref _items, value); } }
        public Int32 StandingId { get; set; }
        int _mypos;
        public Int32 MyPosition { get { return _mypos; } set { this.SetProperty(ref _mypos, value); } }
        bool _isbusy;
        public Boolean IsBusy { get { return _isbusy; } set { this.SetProperty(ref _isbusy, value); } }

        /// <summary>
        /// The paging request for the whole list. It is created once in OnViewAppearing and reused,
        /// so its Skip keeps the position between pages.
        /// </summary>
        GetDetailRequest Request;

        internal void OnItemAppearing(Object item)
        {
            // Ignores rows that appear while a page is loading or before any page has arrived;
            // only the last row starts a load.
            if (IsBusy || Items.Count == 0) { return; }
            if (Items.Last() == item)
            {
                this.LoadMore();
            }
        }

        string _title;
        public string Title { get { return _title; } set { this.SetProperty(ref _title, value); } }

        public string Tipo { get; internal set; }

        private static Color GrayColor = new Color(0.75, 0.75, 0.75, 0.75);
        bool _isSellatix = true;

        public PageClassificaViewModel()
        {
        }

        public async override void OnViewAppearing()
        {
            base.OnViewAppearing();
            // The request is created only once, so a later appearance continues the paging instead
            // of starting over, and every appearance loads one more page.
            if (this.Request == null)
            {
                this.Request = new GetDetailRequest(0, App.Server.Session.Token, this.StandingId);
            }
            await this.LoadMore();
        }

        volatile Boolean loadingStats = false;

        internal async Task LoadStatistics()
        {
            // A stored Statistics value, or a call already in progress, ends the method early, so
            // the fetch succeeds at most once.
            if (Statistics != null) { return; }
            if (loadingStats) { return; }
            loadingStats = true;
            try
            {
                // This request carries the session user's id, and the first record it returns is
                // stored as Statistics.
                var response = await App.Server.Execute<GetDetailResponse>(new GetDetailRequest(App.Server.Session.UserId, App.Server.Session.Token, this.StandingId));
                if (response.Error.Code != 0)
                {
                    UserDialogs.Instance.ShowError(response.Error.Message, 3000);
                    return;
                }
                if (response.RecordsCount > 0)
                {
                    this.Statistics = response.DataResponse[0];
                }
            }
            catch (Exception)
            {
				UserDialogs.Instance.ShowError("Si è verificato un errore durante la ricezione della tua posizione!", 3000);
				return;
            }
            finally
            {
                loadingStats = false;
            }
        }

        

        internal async Task LoadMore()
        {
            // The statistics are awaited before the busy check, so every load attempt retries them
            // until they arrive.
            await this.LoadStatistics();
            if (IsBusy) { return; }
            IsBusy = true;
            try
            {
                var response = await App.Server.Execute<GetDetailResponse>(this.Request);
                if (response == null)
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
                        // Even positions get the dark colour, so position 4 is dark and position 5
                        // is light.
                        r.RowColor = r.Position % 2 == 0 ? Config.BlueDarkColoString : Config.BlueColorstring;
                        Items.Add(r);
                    }
                    // Skip moves only after a good reply, so a failed page is asked for again next
                    // time; with a Take of 20, Skip goes 0, 20, 40.
                    this.Request.Skip += this.Request.Take;
                }
            }
            catch (Exception ex)
            {
                ex.Report();
            }
            // This line is also reached after the catch, so a request that throws still clears
            // IsBusy.
            IsBusy = false;
        }

        public Color SellatixTabColor { get { if (this.IsSellatix == false) { return GrayColor; } return Config.BlueColor; } }

        public Color FantabettingTabColor { get { if (this.IsSellatix == true) { return GrayColor; } return Config.BlueColor; } }

        public bool IsFantabetting { get { return _isSellatix == false; } }
        /// <summary>
        /// The tab colours and IsFantabetting are all read from _isSellatix, so their changes are
        /// announced here by name.
        /// </summary>
        public bool IsSellatix { get { return _isSellatix; } set { this.SetProperty(ref _isSellatix, value); NotifyPropertyChanged("IsFantabetting"); NotifyPropertyChanged("SellatixTabColor"); NotifyPropertyChanged("FantabettingTabColor"); } }

        Command _changePageCommand;
        public Command ChangePage
        {
            get
            {
                if (_changePageCommand == null)
                {
                    _changePageCommand = new Command((p) =>
                    {
                        // A parameter of "0" selects the Sellatix tab; any other value selects
                        // Fantabetting.
                        this.IsSellatix = p.ToString() == "0";
                    });
                }
                return _changePageCommand;
            }
        }
    }
}
