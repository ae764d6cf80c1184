/*
 * Backs the tutorial page: two commands swap the app to the master page or to the Sellatix coupon
 * list, and the web view size comes from the screen width.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;
using XLabs.Platform.Device;


namespace Sellatix.Mvvm
{
    internal class PageTutorialViewModel : PageViewModel
	{
		private ICommand _openLoginCommand;

		public ICommand OpenLoginCommand
		{
			get
			{
				if (_openLoginCommand == null)
				{
					_openLoginCommand = new Command(() =>
						{
							App.ChangePage((Page)ViewFactory.CreatePage(typeof(MasterPageViewModel)));
						});
				}
				return _openLoginCommand;
			}
		}


		private ICommand _giocaSubitoCommand;

		public ICommand GiocaSubitoCommand
		{
			get
			{
				if (_giocaSubitoCommand == null)
				{
					_giocaSubitoCommand = new Command(() =>
						{
							App.ChangePage((Page)ViewFactory.CreatePage(typeof(PageListaSchedineSellatixViewModel)));
						});
				}
				return _giocaSubitoCommand;
			}
		}

		private readonly IDevice device;

		public int HeightWebView
		{
			// Both sizes use the display width with integer division: on a 1080-wide screen the
			// height is 216 and the width 540.
			get { return device.Display.Width / 5; }
		}

		public int WidthWebView
		{
			get { return device.Display.Width / 2; }
		}

		public PageTutorialViewModel()
		{
			// IDevice must be registered with the XLabs Resolver before this page model is
			// created.
			device = Resolver.Resolve<IDevice>();
		}

		public override async void OnViewAppearing()
		{
            base.OnViewAppearing();

			 // Hides any loading dialog still shown when the page appears.
			 UserDialogs.Instance.HideLoading();
        }
    }
}
