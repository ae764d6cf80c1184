using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Sellatix.Communication.Services.Profile;
using Sellatix.Helpers;
using Sellatix.Settings;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Summary of the played slips: the Sellatix predictions and the Fantabetting bankroll, one tab
    /// each. The page gives it fresh lists whenever its binding context changes.
    /// </summary>
    class PageListRiepilogoViewModel : PageViewModel
    {
        public ListRiepilogoSellaTix Sellatix { get; set; }

        public ListRiepilogoFantaBetting Fantabetting { get; set; }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            IsWorking = true;
            // Coming back from a slip summary keeps the rows already loaded.
            if (Sellatix.Items.Count == 0)
                await Sellatix.LoadMore();
            if (Fantabetting.Items.Count == 0)
                await Fantabetting.LoadMore();
            IsWorking = false;
        }

        /// <summary>
        /// The last row of either list asks for that list's next page.
        /// </summary>
        internal void OnItemAppearing(object item)
        {
            if (Sellatix.Items.LastOrDefault() == item)
                _ = Sellatix.LoadMore();
            else if (Fantabetting.Items.LastOrDefault() == item)
                _ = Fantabetting.LoadMore();
        }

        /// <summary>
        /// Opens the summary of one played slip; the mode must be set before the page appears.
        /// </summary>
        internal static void OpenRiepilogo(string id, Enum slug, Enum type, bool isSellaTix)
        {
            App.ChangePage(ViewFactory.CreatePage(typeof(PageSchedinaRiepilogoViewModel), (vm, p) =>
            {
                var m = vm as PageSchedinaRiepilogoViewModel;
                m.Id = id;
                m.Slug = slug.GetEnumDescription();
                m.Type = type.GetEnumDescription();
                m.IsSellaTix = isSellaTix;
            }) as Page);
        }

        public Color SellatixTabColor => IsSellatix ? Config.BlueColor : Config.GrayColor;

        public Color FantabettingTabColor => IsSellatix ? Config.GrayColor : Config.BlueColor;

        public bool IsFantabetting => !_isSellatix;

        bool _isSellatix = true;
        public bool IsSellatix
        {
            get => _isSellatix;
            set
            {
                SetProperty(ref _isSellatix, value);
                NotifyPropertyChanged("IsFantabetting");
                NotifyPropertyChanged("SellatixTabColor");
                NotifyPropertyChanged("FantabettingTabColor");
            }
        }

        Command _changePageCommand;
        /// <summary>
        /// "0" selects the Sellatix tab, any other value Fantabetting; the page swaps the lists.
        /// </summary>
        public Command ChangePage => _changePageCommand ?? (_changePageCommand = new Command(p => IsSellatix = p.ToString() == "0"));
    }

    /// <summary>
    /// Rows of one tab, loaded a page at a time until the server's totals are reached.
    /// </summary>
    abstract class ListRiepilogo<T> : ViewModel
    {
        public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

        int _page;
        int _totals = int.MaxValue;

        /// <summary>
        /// Adds the rows of the 1-based page and returns the totals, or null when the server fails.
        /// </summary>
        protected abstract Task<int?> Load(int page);

        internal async Task LoadMore()
        {
            if (IsBusy || Items.Count >= _totals)
                return;
            IsBusy = true;
            var totals = await Load(_page + 1);
            if (totals == null)
                UserDialogs.Instance.ShowError("Si è verificato un errore durante\nl'acquisizione dei dati dal server.", 3000);
            else
            {
                _page++;
                _totals = totals.Value;
            }
            // Bindings on Items itself ("Non ci sono dati") read it again.
            NotifyPropertyChanged("Items");
            IsBusy = false;
        }
    }

    class ListRiepilogoSellaTix : ListRiepilogo<RiepilogoSellaTixItem>
    {
        protected override async Task<int?> Load(int page)
        {
            var response = await App.Server.Execute<PlayedListResponse>(new PlayedListRequest(App.Server.Session.UserId, App.Server.Session.Token) { Page = page });
            if (response == null || response.Error)
                return null;
            foreach (var x in response.DataResponse.list)
                Items.Add(new RiepilogoSellaTixItem { Item = x });
            return response.DataResponse.totals;
        }
    }

    class ListRiepilogoFantaBetting : ListRiepilogo<RiepilogoFantaBettingItem>
    {
        string _balance;
        public string Balance { get => _balance; set => SetProperty(ref _balance, value); }

        protected override async Task<int?> Load(int page)
        {
            var request = new GetListDataRequest(App.Server.Session.UserId, App.Server.Session.Token, null, Config.SlugRiepilogoFantaBetting.Bettingbankroll.GetEnumDescription(), null);
            request.Skip = (page - 1) * request.Take;
            var response = await App.Server.Execute<BettingBankRollResponse>(request);
            if (response == null || response.Error)
                return null;
            Balance = response.DataResponse.Bankroll.balance;
            foreach (var x in response.DataResponse.Bankroll.fantabettings)
                Items.Add(new RiepilogoFantaBettingItem { Item = x });
            return response.DataResponse.totals;
        }
    }

    class RiepilogoSellaTixItem
    {
        public PlayedListResponse.SellaTix Item { get; set; }

        public string ImageUrl => Item.PronosticoImage;

        public int? Indovinati => Item.Giocata_Risultati_Esatti;

        public ICommand GoToRiepilogo => new Command(() => PageListRiepilogoViewModel.OpenRiepilogo(Item.SellatixId.ToString(),
            Config.SlugRiepilogoSellaTix.Playedlists, Config.TypeRiepilogoSellaTix.Schedina, true));
    }

    class RiepilogoFantaBettingItem
    {
        public BettingBankRollResponse.Fantabetting Item { get; set; }

        /// <summary>
        /// Green for a winning slip, red otherwise.
        /// </summary>
        public Color ProfittoPerdita => Item.Win ? Config.GreenColor : Config.RedColor;

        public ICommand GoToRiepilogo => new Command(() => PageListRiepilogoViewModel.OpenRiepilogo(Item.Id, Config.SlugRiepilogoFantaBetting.Bettingbankroll,
            Item.Type == Config.TypeRiepilogoFantaBetting.Bancata.GetEnumDescription() ? Config.TypeRiepilogoFantaBetting.Bancata : Config.TypeRiepilogoFantaBetting.Puntata, false));
    }
}
