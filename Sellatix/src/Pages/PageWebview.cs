/*
 * Keeps a web view hidden until a page loads successfully, then shows it and clears the view
 * model's IsWorking flag, and copies the view model's Title onto the page title whenever it
 * changes.
 */
using System;
using Sellatix.Mvvm;
using Sellatix.Settings;
using Xamarin.Forms;

namespace Sellatix.Pages
{
	public partial class PageWebview : BasePage
	{
		public PageWebview()
		{
			InitializeComponent();

			BindingContextChanged += PageWebview_BindingContextChanged;

			webviewcustom.Opacity = 0;
		}

		/// <summary>
		/// The cast requires the binding context to be a PageWebviewViewModel.
		/// </summary>
		private void PageWebview_BindingContextChanged(object sender, EventArgs e)
		{
			((PageWebviewViewModel)BindingContext).PropertyChanged += PageWebview_PropertyChanged;
		}

		private void PageWebview_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Title")
			{
				Title = ((PageWebviewViewModel)BindingContext).Title;
			}
		}

		void webviewcustom_Navigated(object sender, WebNavigatedEventArgs e)
		{
			// After a failed navigation the view stays hidden and IsWorking keeps its value.
			if (e.Result == WebNavigationResult.Success)
			{
				webviewcustom.Opacity = 100;
				((PageWebviewViewModel)BindingContext).IsWorking = false;
			}
		}
	}
}
