using Sellatix.Communication.Services.Content;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// One news item, set before the page is bound: its title and its HTML content.
    /// </summary>
    internal class PageNewsViewModel : PageViewModel
    {
        public GetNewsResponse.DataResponseDefinition News { get; set; }

        public string Title => News?.title;

        public string HTML => News?.content;
    }
}
