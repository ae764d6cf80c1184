/*
 * A loading overlay whose bindable properties drive three XAML children: label, activeindicator
 * and frame. A property can change through its setter or through a binding that calls SetValue
 * directly. Either way OnPropertyChanged copies the new value onto the matching child, so the
 * visuals follow the property. Default values come from Config.
 */
using Sellatix.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Sellatix.Views.Controls
{

    public partial class Loading : ContentView
    {

        /// <summary>
        /// All five properties use TwoWay binding, so a bound source also receives values set on
        /// the control. The defaults are empty text, visible text, a running indicator and two
        /// Config colors.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Loading), "", BindingMode.TwoWay);
        public static readonly BindableProperty IsTextVisibleProperty = BindableProperty.Create("IsTextVisible", typeof(bool), typeof(Loading), true, BindingMode.TwoWay);
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create("IsRunning", typeof(bool), typeof(Loading), true, BindingMode.TwoWay);
        public static readonly BindableProperty LoadingColorProperty = BindableProperty.Create("LoadingColor", typeof(Color), typeof(Loading), Config.GreenColor, BindingMode.TwoWay);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(Loading), Config.BlueOpacityColor, BindingMode.TwoWay);

        public bool IsRunning
        {
            get { return (bool)GetValue(IsRunningProperty); }
            // SetValue raises OnPropertyChanged, which already copies the value to
            // activeindicator, so the assignment below repeats that update.
            set
            {
                SetValue(IsRunningProperty, value);
                activeindicator.IsRunning = IsRunning;
            }
        }
        public bool IsTextVisible
        {
            get { return (bool)GetValue(IsTextVisibleProperty); }
            set
            {
                SetValue(IsTextVisibleProperty, value);
                label.IsVisible = IsTextVisible;
            }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                SetValue(TextProperty, value);
                label.Text = Text;
            }
        }
        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set
            {
                SetValue(BackgroundColorProperty, value);
                frame.BackgroundColor = BackgroundColor;
            }
        }
        public Color LoadingColor
        {
            get { return (Color)GetValue(LoadingColorProperty); }
            set
            {
                SetValue(LoadingColorProperty, value);
                activeindicator.Color = LoadingColor;
            }
        }

        public Loading()
        {
            // This creates label, activeindicator and frame. It must run before any property is
            // set, because the setters and OnPropertyChanged write to those children.
            InitializeComponent();
        }
        protected override void OnPropertyChanged(string propertyName)
        {
            // Bindings call SetValue without going through the setters above, so this handler
            // keeps the children in sync. For example, binding IsRunning to false raises
            // "IsRunning", and the indicator stops.
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsTextVisibleProperty.PropertyName)
            {
                label.IsVisible = IsTextVisible;
            }
            if (propertyName == TextProperty.PropertyName)
            {
                label.Text = Text;
            }
            if (propertyName == IsRunningProperty.PropertyName)
            {
                activeindicator.IsRunning = IsRunning;
            }
            if (propertyName == BackgroundColorProperty.PropertyName)
            {
                frame.BackgroundColor = BackgroundColor;
            }
            if (propertyName == LoadingColorProperty.PropertyName)
            {
                activeindicator.Color = LoadingColor;
            }
        }
    }
}
