using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    /// <summary>
    /// An entry with an icon on the left; the Android renderer of CustomEntry draws it.
    /// </summary>
    class EntryWithImage : CustomEntry
    {
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(EntryWithImage), false);

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }
    }
}
