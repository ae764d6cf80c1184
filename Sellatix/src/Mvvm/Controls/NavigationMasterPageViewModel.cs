using System;
using System.Linq;
using System.Windows.Input;
using Sellatix.Communication;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Helpers;
using Sellatix.Pages;
using Sellatix.Settings;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Config = Sellatix.Settings.Config;

namespace Sellatix.Mvvm.Controls
{
    /// <summary>
    /// Side menu: the logged-in user's header, one row for each screen nothing else opens, one for
    /// each titled web section, and the footer links.
    /// </summary>
    public class NavigationMasterPageViewModel : ViewModel
    {
        public class MenuItem
        {
            public string Image { get; set; }
            public string Name { get; set; }
            public ICommand Command { get; set; }
            public object Action { get; set; }
            internal Func<Page> Open { get; set; }
        }

        /// <summary>
        /// Header data; the login info has no level, so the effigy stays hidden as it does for a
        /// member row without fanta_level.
        /// </summary>
        public class UserItem
        {
            public string Nome { get; set; }
            public double FC { get; set; }
            public string ProfilePic { get; set; }
            public bool HasEffigia => false;
            public string EffigiaImg => "https://gamesite.example/img/icons/effige-giocatore.png";
        }

        public UserItem User { get; }

        public MenuItem[] Items { get; }

        public MenuItem[] Info { get; }

        public NavigationMasterPageViewModel()
        {
            var info = App.Server.Session?.LoginInformation;
            User = new UserItem { Nome = info?.Nickname, FC = info?.Balance ?? 0, ProfilePic = string.IsNullOrEmpty(info?.Avatar) ? "nouser.png" : info.Avatar };

            Items = new[]
            {
                new MenuItem { Name = "Sellatix", Image = "general_logo.png", Open = () => new DashboardMainViewVertical() },
                new MenuItem { Name = "Classifiche", Image = "trofeo.png", Open = () => Create(typeof(PageClassificheViewModel)) },
                new MenuItem { Name = "Leghe", Image = "scudetto.png", Open = () => Create(typeof(PageLegheViewModel)) },
                new MenuItem { Name = "News", Image = "menu_news.png", Open = () => Create(typeof(PageNewsListViewModel)) },
                new MenuItem { Name = "Crediti", Image = "coins.png", Open = () => Create(typeof(PageCreditsViewModel)) },
                new MenuItem { Name = "Riepilogo", Image = "menu_riepilogo.png", Open = () => Create(typeof(PageListRiepilogoViewModel)) },
                new MenuItem { Name = "Fantabetting", Image = "logo_fantabetting.png", Open = () => Create(typeof(PageGeneraSchedinaFantabettingViewModel), (vm, p) => FillSchedina((PageGeneraSchedinaFantabettingViewModel)vm)) },
                new MenuItem { Name = "Benvenuto", Image = "menu_tutorial.png", Open = () => new PageTutorial() },
                new MenuItem { Name = "IMPOSTAZIONI", Image = "user.png", Open = () => Create(typeof(PageEditProfileViewModel)) },
            }.Concat(Enum.GetValues(typeof(Config.WebUrl)).Cast<Config.WebUrl>().Where(u => u.GetEnumTitle() != null).Select(u => new MenuItem
            {
                Name = u.GetEnumTitle(),
                Image = "tab2.png",
                Open = () => Create(typeof(PageWebviewViewModel), (vm, p) => ((PageWebviewViewModel)vm).Section = u)
            })).ToArray();

            var openUrl = new Command<Config.WebUrl>(u => Device.OpenUri(new Uri(u.GetEnumDescription())));
            Info = new[] { Config.WebUrl.Regolamento, Config.WebUrl.Termini, Config.WebUrl.Assistenza }
                .Select(u => new MenuItem { Name = u.ToString(), Image = "menu_info.png", Command = openUrl, Action = u }).ToArray();
        }

        private static Page Create(Type viewModel, Action<object, Page> init = null) => ViewFactory.CreatePage(viewModel, init) as Page;

        /// <summary>
        /// One event row per match of the coupons on offer, fetched when none are cached or the
        /// cached reply is an error.
        /// </summary>
        private static async void FillSchedina(PageGeneraSchedinaFantabettingViewModel vm)
        {
            try
            {
                if (App.DataCache.Coupons == null || App.DataCache.Coupons.Error.Code != 0)
                    App.DataCache.Coupons = await App.Server.Execute<CouponsResponse>(new CouponsRequest(App.Server.Session.UserId, App.Server.Session.Token));

                foreach (var coupon in App.DataCache.Coupons.DataResponse)
                    foreach (var match in coupon.Detail)
                        // A slip row starts with no bet: the match's own bet type is for the coupon.
                        vm.Items.Add(new ListItemSchedinaEventoViewModel { Match = match, Scommessa = "" });
            }
            catch (Exception ex)
            {
                ex.Report();
            }
        }

        public void OnItemSelected(Page page, MenuItem item)
        {
            App.ChangePage(item.Open());
        }

        /// <summary>
        /// Ends the session, forgets the saved account and shows an empty login page.
        /// </summary>
        public void RequestLogout()
        {
            App.Server.SetSession(Session.Invalid);
            App.AccountManager.Delete("Sellatix");
            Application.Current.MainPage = ViewFactory.CreatePage(typeof(LoginViewModel)) as Page;
        }
    }
}
