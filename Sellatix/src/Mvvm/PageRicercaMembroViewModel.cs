/*
 * Searches members with two paged requests: Request lists members while the search text is empty,
 * and SearchRequest carries the text otherwise. Changing SearchText clears the list, resets both
 * Skip values and runs SearchCommand, and scrolling to the last row moves the active request on by
 * Take and runs it again. DoSearchCommand waits 300 ms and restarts if the text changed meanwhile,
 * so only the latest text adds rows. Each row can open the member's profile and follow or unfollow
 * the member after a confirmation.
 */
using System;
using System.Collections.ObjectModel;
using XLabs.Forms.Mvvm;
using Sellatix.Communication.Services.Members;
using Acr.UserDialogs;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Sellatix.Settings;
using Sellatix.Mvvm.Interfaces;
using Sellatix.Communication.Services.Friends;

namespace Sellatix.Mvvm
{
    class PageRicercaMembroViewModel : PageViewModel
    {
        SearchMemberRequest SearchRequest;

        ObservableCollection<object> _items = new ObservableCollection<Object>();
        int _itemscount;
        public ObservableCollection<Object> Items { get { return _items; } set { this.SetProperty(ref _items, value); } }
        public int ItemsCount { get { return _itemscount; } set { this.SetProperty(ref _itemscount, value); } }

        private string _searchText = string.Empty;
        /// <summary>
        /// SetProperty reports only a real change, so setting the same text does not search again.
        /// The command runs only when no search is in progress; otherwise the running search sees
        /// the new text and restarts itself.
        /// </summary>
        public string SearchText { get { return _searchText; } set { if (this.SetProperty(ref _searchText, value)) { this.Items.Clear(); SearchRequest.Skip = 0; Request.Skip = 0; ItemsCount = 0; SearchRequest.Search = _searchText; if (this.SearchCommand.CanExecute(null)) { this.SearchCommand.Execute(null); }; } } }

        SearchMemberRequest Request;

        Command _searchCommand;
        public ICommand SearchCommand
        {
            get
            {
                // The command can run only while no search is in progress.
                if (_searchCommand == null) _searchCommand = new Command(this.DoSearchCommand, this.CanExecuteSearchCommand);
                return _searchCommand;
            }
        }

        async void DoSearchCommand()
        {
            try
            {
                // A call made while busy does nothing, and the call already running picks up any
                // new text itself.
                if (this.IsBusy == false)
                {
                    this.IsBusy = true;
                    // The starting text is kept so that a change during the delay or the request
                    // can be detected.
                    var lastText = _searchText;
                    // The pause lets fast typing settle: if the text changes within 300 ms, this
                    // call restarts with the new text instead of searching the old one.
                    await Task.Delay(300);
                    SearchMemberResponse response = new SearchMemberResponse();
                    // Empty text lists members through Request instead of running a search.
                    if (_searchText == "")
                    {
                        response = await App.Server.Execute<SearchMemberResponse>(this.Request);
                    }
                    else
                    {
                        // A text changed during the delay found the command busy: it is searched now.
                        if (_searchText != lastText || _searchText.Length < 3)
                        {
                            // Texts of one or two letters are not searched and leave the list as
                            // it is, so for "ab" no request is sent.
                            this.IsBusy = false;
                            if (_searchText != lastText) { this.SearchCommand.Execute(null); }
                            return;
                        }
                        response = await App.Server.Execute<SearchMemberResponse>(this.SearchRequest);
                    }
                    // A text changed during the request is searched now, in place of this reply.
                    if (response.HasError() || _searchText != lastText)
                    {
                        this.IsBusy = false;
                        if (_searchText != lastText) { this.SearchCommand.Execute(null); }
                        return;
                    }
                    // New rows are numbered after the rows already shown: with 20 rows present,
                    // the first new row gets Index 20, so the colours keep alternating across
                    // pages.
                    for (int i = 0; i < response.DataResponse.users.Count; i++)
                    {
                        var item = new ItemViewModel(response.DataResponse.users[i]);
                        item.Index = i + ItemsCount;
                        item.RowColor = item.Index % 2 == 0 ? Config.BlueDarkColor : Config.BlueColor;
                        this.Items.Add(item);
                    }
                    // ItemsCount follows the list so that the next page's indexes continue from
                    // it.
                    this.ItemsCount = Items.Count;
                    this.IsBusy = false;
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                UserDialogs.Instance.ShowError("Si è verificato un errore di connessione", 3000);
            }
        }

        bool CanExecuteSearchCommand()
        {
            return !IsBusy;
        }

        public PageRicercaMembroViewModel()
        {
            // Both requests carry the session token, so a session must exist before this page is
            // built, and the first listing starts at once.
            Request = new SearchMemberRequest(App.Server.Session.Token);
            SearchRequest = new SearchMemberRequest(App.Server.Session.Token);
            this.SearchCommand.Execute(null);
        }

        public void OnItemAppearing(Object element)
        {
            if (IsBusy || Items.Count == 0) { return; }
            if (this.Items[Items.Count - 1] == element)
            {
                // The request that filled the list is the one moved on: SearchRequest when there
                // is text, Request otherwise.
                if (SearchText.Length > 0)
                {
                    SearchRequest.Skip += SearchRequest.Take;
                }
                else
                {
                    Request.Skip += Request.Take;
                }
                this.SearchCommand.Execute(null);
            }
        }


        public void OnItemSelected(Object element)
        {
            // When the factory builds the profile page, the row's fanta_id is set as both UserId
            // and PlayerId of its view model.
            App.ChangePage(XLabs.Forms.Mvvm.ViewFactory.CreatePage(typeof(PageUserProfileViewModel), (viewModel, page) =>
            {
                (viewModel as PageUserProfileViewModel).UserId = (element as ItemViewModel).User.profile.fanta_id;
                (viewModel as PageUserProfileViewModel).PlayerId = (element as ItemViewModel).User.profile.fanta_id;
            }) as Page);
        }
        
        /// <summary>
        /// Row view model for one member found by the search, with image names taken from the
        /// profile and a Follow command.
        /// </summary>
        class ItemViewModel : ViewModel, IListItemUser
        {
            public Int32 Index { get; internal set; }
            public Color RowColor { get; set; }

            string _profile_pic;
            int _playerId;
            string _nome;
            string _effigia;

            /// <summary>
            /// An empty picture falls back to the local nouser.png image.
            /// </summary>
            public string ProfilePic { get { return _profile_pic; } set { if (string.IsNullOrEmpty(value)) { this.SetProperty(ref _profile_pic, "nouser.png"); } else { this.SetProperty(ref _profile_pic, value); } } }
            public int PlayerId { get { return _playerId; } set { this.SetProperty(ref _playerId, value); } }
            /// <summary>
            /// The getter upper-cases the stored value, so Nome must be set before it is read.
            /// </summary>
            public string Nome { get { return _nome.ToUpper(); } set { this.SetProperty(ref _nome, value); } }
            /// <summary>
            /// EffigiaImg and HasEffigia are derived from _effigia, so their changes are announced
            /// here.
            /// </summary>
            public string Effigia { get { return _effigia; } set { if (this.SetProperty(ref _effigia, value)) { this.NotifyPropertyChanged("EffigiaImg"); this.NotifyPropertyChanged("HasEffigia"); } } }
            public bool HasEffigia { get { return !string.IsNullOrEmpty(_effigia); } }
            public string EffigiaImg
            {
                get
                {
                    // With no level the generic icon is used; otherwise the level in lower case
                    // names the icon, so "Gold" gives effige-gold.png.
                    if (string.IsNullOrEmpty(_effigia))
                    {
                        return $"https://gamesite.example/img/icons/effige-giocatore.png";
                    }
                    return $"https://gamesite.example/img/icons/effige-{_effigia.ToLower()}.png";
                }
            }

            Command _follow;
            public Command Follow
            {
                get
                {
                    if (_follow == null)
                    {
                        // The command parameter replaces PlayerId before the toggle, so the action
                        // applies to the id passed from the view.
                        _follow = new Command((p) => { this.PlayerId = Convert.ToInt32(p); this.ToggleFollow(); });
                    }
                    return _follow;
                }
            }

            public SearchMemberResponse.User User { get; private set; }

            public ItemViewModel(SearchMemberResponse.User u)
            {
                User = u;
                PlayerId = u.profile.fanta_id;
                Nome = u.name;
                // A missing avatar or level becomes an empty string, which ProfilePic and
                // EffigiaImg turn into their default images.
                ProfilePic = string.IsNullOrEmpty(u.profile?.avatar) ? "" : u.profile.avatar;
                Effigia = string.IsNullOrEmpty(u.profile?.fanta_level) ? "" : u.profile.fanta_level;
            }

            /// <summary>
            /// Asks the server whether the user follows this player and asks the user to confirm
            /// the opposite action. It then sends a follow or unfollow request and reports the
            /// result.
            /// </summary>
            public async void ToggleFollow()
            {
                UserDialogs.Instance.ShowLoading("Attendere");
                var isfollowing = await App.Server.Execute<IsFollowerRespose>(new IsFollower(App.Server.Session.UserId, App.Server.Session.Token, this.PlayerId));
                UserDialogs.Instance.HideLoading();
                if (isfollowing == null)
                {
                    UserDialogs.Instance.ShowError("Si è verificato un errore sconosciuto.", 3000);
                    return;
                }
                if (isfollowing.HasError())
                {
                    UserDialogs.Instance.ShowError(isfollowing.ErrorMessage(), 3000);
                    return;
                }
                string msgConfirm = isfollowing.DataResponse.is_following == 1 ? "Stai seguendo questo giocatore. Non vuoi seguirlo più?" : "Vuoi seguire questo giocatore?";
                var result = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(msgConfirm, null, "Sì", "No");
                if (!result) { return; }
                Sellatix.Communication.BaseRequest r;
                // An is_following value of 0 sends a follow request, and any other value sends an
                // unfollow request.
                if (isfollowing.DataResponse.is_following == 0)
                {
                    r = new FollowRequest(App.Server.Session.UserId, App.Server.Session.Token, PlayerId);
                }
                else
                {
                    r = new UnfollowRequest(App.Server.Session.UserId, App.Server.Session.Token, PlayerId);
                }
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Attendere");
                var response = await App.Server.Execute<FollowResponse>(r);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (response == null)
                {
                    UserDialogs.Instance.ShowError("Si è verificato un errore sconosciuto.", 3000);
                }
                else if (response.HasError())
                {
                    UserDialogs.Instance.ShowError(response.ErrorMessage(), 3000);
                }
                else if (response.DataResponse.followed)
                {
                    UserDialogs.Instance.ShowSuccess("Stai seguendo questo giocatore", 3000);
                }
                else if (response.DataResponse.unfollowed)
                {
                    UserDialogs.Instance.ShowSuccess("Non stai più seguendo questo giocatore.", 3000);
                }
                else
                {
                    UserDialogs.Instance.ShowError("Si è verificato un errore sconosciuto.", 3000);
                }
            }
        }
    }
}
