/*
 * A list row whose properties read and write an image and three labels named in its XAML, with no
 * state of its own. Setting Icon also hides the image for a null source, while the label
 * properties simply pass text through.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Views.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListItemPossibileVincita : ContentView
	{
        public ImageSource Icon
        {
            get { return ImageIcon.Source; }
            set
            {
                ImageIcon.Source = value;
                // A null source hides the image, and a new one shows it again.
                ImageIcon.IsVisible = value != null;
            }
        }

        public string What
        {
            get
            {
                return LabelWhat.Text;
            }
            set
            {
                LabelWhat.Text = value;
            }
        }

        public string Condition
        {
            get
            {
                return LabelCondition.Text;
            }
            set
            {
                LabelCondition.Text = value;
            }
        }

        public string Text
        {
            get
            {
                return LabelText.Text;
            }
            set
            {
                LabelText.Text = value;
            }
        }
		public ListItemPossibileVincita ()
		{
			// This call creates the named child controls. Every property dereferences them, so no
			// property may be used before this runs.
			InitializeComponent ();
		}
	}
}
