/*
 * Shows the Fantabetting coupon lists in a web view addressed by Source, with two tabs switched by
 * ChangePage. OnViewAppearing builds two URLs from the current session's user id and token and
 * loads the one for the selected tab. IsSellatix picks the tab and drives the tab colours and
 * IsFantabetting.
 */
using Sellatix.Communication.Services.Fantabetting;
using Sellatix.Settings;
using Xamarin.Forms;

namespace Sellatix.Mvvm
{
    internal class PageListaSchedineFantabettingViewModel : PageListSchedineViewModel
    {
        private string _source;

        private Command _changePageCommand;


        private string urlFb = "";

        private string urlBanc = "";

        private bool _isSellatix = true;

        public PageListaSchedineFantabettingViewModel()
        {

        }

        public override string GameName => "FANTABETTING";

        public string Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public override string Image => "logo_fantabetting.png";

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            Source = "";

            var fb = new GetFantabettingRequest(App.Server.Session.UserId, App.Server.Session.Token);
            urlFb = $"{fb.Endpoint}?AppType={fb.AppType}&SiteId={fb.SiteId}&PlayerId={fb.PlayerId}&Skip={fb.Skip}&Take={fb.Take}&Key={fb.Key}";

            var banc = new GetFantabettingRequest(App.Server.Session.UserId, App.Server.Session.Token);
            // Same query as urlFb, with /exchange appended to the endpoint path.
            urlBanc = $"{banc.Endpoint}/exchange?AppType={banc.AppType}&SiteId={banc.SiteId}&PlayerId={banc.PlayerId}&Skip={banc.Skip}&Take={banc.Take}&Key={banc.Key}";

            IsWorking = true;
            // Reopens whichever tab was last selected, since _isSellatix keeps its value
            // across appearances.
            Source = IsSellatix ? urlFb : urlBanc;
        }

        public Color SellatixTabColor => IsSellatix ? Config.PurpleColor : Config.WhiteColor;

        public Color FantabettingTabColor => IsSellatix ? Config.WhiteColor : Config.PurpleColor;

        public bool IsFantabetting => !_isSellatix;

        public bool IsSellatix
        {
            get => _isSellatix;
            set
            {
                // The three derived properties depend only on _isSellatix, so they are announced
                // by hand after it changes.
                SetProperty(ref _isSellatix, value);
                NotifyPropertyChanged("IsFantabetting");
                NotifyPropertyChanged("SellatixTabColor");
                NotifyPropertyChanged("FantabettingTabColor");
            }
        }

        public Command ChangePage
        {
            get
            {
                if (_changePageCommand == null)
                {
                    _changePageCommand = new Command(p =>
                    {
                        // Source first takes a different value, so the assignment below always
                        // changes it, even when the tab's URL equals the current one.
                        Source = "www.google.com";
                        IsWorking = true;
                        // A parameter of "0" selects the first tab, which shows urlFb; any other
                        // value selects urlBanc.
                        IsSellatix = p.ToString() == "0";

                        if (IsSellatix)
                            Source = urlFb;
                        else
                            Source = urlBanc;


                    });
                }
                return _changePageCommand;
            }
        }
    }
}
