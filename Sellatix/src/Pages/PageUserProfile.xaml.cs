namespace Sellatix.Pages
{
    /// <summary>
    /// Shows a player's statistics; the figures come from PageUserProfileViewModel.
    /// </summary>
    public partial class PageUserProfile : BasePage
    {
        public PageUserProfile()
        {
            InitializeComponent();
        }
    }
}
