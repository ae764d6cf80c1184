/*
 * Builds the page from its XAML through InitializeComponent and adds no logic of its own.
 */
namespace Sellatix.Pages
{
    public partial class PageNewAccount : BasePage
    {
        public PageNewAccount()
        {
            InitializeComponent();
        }
    }
}
