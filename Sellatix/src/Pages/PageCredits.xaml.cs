namespace Sellatix.Pages
{
    /// <summary>
    /// Lists the credit offers of PageCreditsViewModel: each one's description and credit.
    /// </summary>
    public partial class PageCredits : BasePage
    {
        public PageCredits()
        {
            InitializeComponent();
        }
    }
}
