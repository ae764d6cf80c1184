using Sellatix.Communication.Services;
using Sellatix.Helpers;
using Sellatix.Settings;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Web view tab: shows its Section, or the Config.UrlAppo section when none was given,
    /// headed by its [Title]. A relative [Description] is a path on the game host, an absolute
    /// one is used as it is.
    /// </summary>
    internal class PageWebviewViewModel : PageViewModel
    {
        private string _title;

        private string _source;

        /// <summary>The section a side menu row opened this page with; it stays across appearances.</summary>
        public Config.WebUrl? Section { get; set; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            var section = Section ?? Config.UrlAppo;
            Title = section.GetEnumTitle();

            // Cleared first so the web view sees a change even when the section is the same.
            Source = "";

            var url = section.GetEnumDescription();
            if (url.StartsWith("/"))
            {
                var r = new BasicUrlRequest(App.Server.Session.UserId, App.Server.Session.Token, url);
                url = $"{r.Endpoint}?AppType={r.AppType}&SiteId={r.SiteId}&PlayerId={r.PlayerId}&Skip={r.Skip}&Take={r.Take}&Key={r.Key}";
            }

            IsWorking = true;
            Source = url;
        }
    }
}
