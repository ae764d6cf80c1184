/*
 * Extends the Xamarin.Forms Image with bindable settings for an image URL, a placeholder,
 * auto-scaling, a circle shape and a command with its parameter, plus plain width and height
 * values. The class only stores these values and, when RaiseStateChanged is called, passes a
 * Loading, Loaded or Error state to OnStateChanged subscribers; nothing in it loads an image or
 * runs the command.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;

namespace Sellatix.Views.Controls
{
    public class AdvanceImage : Image
    {
        public event EventHandler<StateEnum> OnStateChanged;

        public enum StateEnum
        {
            Loading,
            Loaded,
            Error
        }

        /// <summary>
        /// These two are plain properties, not bindable, so a XAML binding cannot target them and
        /// changing them raises no property-changed notification.
        /// </summary>
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }

        public static readonly BindableProperty ImageUrlProperty = BindableProperty.Create<AdvanceImage, string>(w => w.ImageUrl, null);

        public string ImageUrl
        {
            get { return (string)GetValue(ImageUrlProperty); }
            set { SetValue(ImageUrlProperty, value); }
        }

		public static readonly BindableProperty ImagePlaceholderProperty = BindableProperty.Create<AdvanceImage, string>(w => w.ImagePlaceholder, null);

		public string ImagePlaceholder
		{
			get { return (string)GetValue(ImagePlaceholderProperty); }
			set { SetValue(ImagePlaceholderProperty, value); }
		}

        /// <summary>
        /// AutoScale starts as true and IsCircle as false until set.
        /// </summary>
        public static readonly BindableProperty AutoScaleProperty = BindableProperty.Create<AdvanceImage, bool>(w => w.AutoScale, true);

        public bool AutoScale
        {
            get { return (bool)GetValue(AutoScaleProperty); }
            set { SetValue(AutoScaleProperty, value); }
        }

		public static readonly BindableProperty IsCircleProperty = BindableProperty.Create<AdvanceImage, bool>(w => w.IsCircle, false);

		public bool IsCircle
		{
			get { return (bool)GetValue(IsCircleProperty); }
			set { SetValue(IsCircleProperty, value); }
		}

        public static readonly BindableProperty CommandProperty = BindableProperty.Create<AdvanceImage, ICommand>(w => w.Command, null);

		public ICommand Command {
			get {return (ICommand)GetValue (CommandProperty);} 
			set { SetValue (CommandProperty, value);} 
		}

		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create<AdvanceImage,object>(w => w.CommandParameter, null);

		public object CommandParameter 
		{
			get { return GetValue (CommandParameterProperty); }
			set { SetValue (CommandParameterProperty, value); }
		}

        public void RaiseStateChanged(StateEnum state)
        {
            // Copying the delegate first means a handler removed on another thread after the null
            // check cannot leave a null being invoked.
            var eh = OnStateChanged;
            if (eh != null)
            {
                eh(this, state);
            }
        }
    }
}
