/*
 * Stacks a bold title label above a slot that holds another view. Title and Item are bindable
 * properties. Their propertyChanged callbacks copy each new value into the private label or
 * content view, so a value set in XAML or through a binding updates the visible children.
 */
using Sellatix.Settings;
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    /// <summary>
    /// A section of the dashboard: its Title above the view given as Item.
    /// </summary>
    public class TableContainer : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TableContainer), null,
            propertyChanged: (b, o, n) => ((TableContainer)b)._title.Text = (string)n);

        /// <summary>
        /// A null Item empties the slot and leaves the title in place.
        /// </summary>
        public static readonly BindableProperty ItemProperty = BindableProperty.Create(nameof(Item), typeof(View), typeof(TableContainer), null,
            propertyChanged: (b, o, n) => ((TableContainer)b)._item.Content = (View)n);

        /// <summary>
        /// The 4-unit bottom margin is the only gap above the item, since the stack's spacing is 0.
        /// </summary>
        private readonly Label _title = new Label { TextColor = Config.BlueDarkColor, FontAttributes = FontAttributes.Bold, Margin = new Thickness(8, 8, 8, 4) };

        private readonly ContentView _item = new ContentView();

        public TableContainer()
        {
            Content = new StackLayout { Spacing = 0, Children = { _title, _item } };
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public View Item
        {
            get { return (View)GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }
    }
}
