/*
 * Registers a renderer for the WebView type named in the attribute; it adds nothing to the base
 * Xamarin.Forms Android renderer, only calling the base in OnElementChanged.
 */
using Android.Webkit;
using Sellatix.Views.Controls;
using Sellatix.Droid;
using Sellatix.Mvvm.Controls;

using Sellatix.Helpers;

[assembly: Xamarin.Forms.ExportRenderer(typeof(WebView), typeof(Sellatix.Droid.Views.WebViewRenderer))]
namespace Sellatix.Droid.Views
{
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
