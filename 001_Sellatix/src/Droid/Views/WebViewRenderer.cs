using Android.Graphics;
using Android.Webkit;
using Sellatix.Views.Controls;
using Android.Net;
using Android.Views;
using Sellatix.Converters;
using Android.Content;
using Android.Graphics.Drawables;
using Android;
using Sellatix.Droid;
using Sellatix.Mvvm.Controls;

using Android.Util;
using XLabs.Platform.Services;
using Sellatix.Helpers;
using Android.App;

[assembly: Xamarin.Forms.ExportRenderer(typeof(WebView), typeof(Sellatix.Droid.Views.WebViewRenderer))]
namespace Sellatix.Droid.Views
{
	/// <summary>
	/// Replaces the stock renderer for every WebView, but only defers to the base implementation,
	/// so behaviour matches it.
	/// </summary>
	class WebViewRenderer : Xamarin.Forms.Platform.Android.WebViewRenderer
	{
        public WebViewRenderer()
        {
            
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
        }
    }
}
