/*
 * Resource dictionary whose entries come from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Sellatix.Helpers;

namespace Sellatix.Style
{
    public partial class GlobalStyle : ResourceDictionary
    {
        public GlobalStyle()
        {
            // Loads the entries declared in the XAML into this dictionary.
            InitializeComponent();
        } 
    }
}
