/*
 * Adds a bindable ImageFilename string to the standard Entry, null by default; the class itself
 * never reads it.
 */
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    class CustomEntry : Entry
    { 
		public static readonly BindableProperty ImageFilenameProperty = BindableProperty.Create<CustomEntry, string>(w => w.ImageFilename, null);

        public string ImageFilename
        {
            get { return (string)GetValue(ImageFilenameProperty); }
            set { SetValue(ImageFilenameProperty, value); }
        }
    }
}
