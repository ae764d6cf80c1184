// Stand-in for the Koush UrlImageViewHelper library (on the Android platform stand-in): not a rebuilt Android, just
// enough for Sellatix's Droid code to run.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;

namespace Koush
{
    /// <summary>
    /// Shows an image from the web in an ImageView: the placeholder at once, the image when it has been fetched
    /// (in the background) and decoded, unless the view has been asked for another address meanwhile. A failed
    /// fetch leaves the placeholder.
    /// </summary>
    public static class UrlImageViewHelper
    {
        static readonly ConditionalWeakTable<ImageView, string> wanted = new ConditionalWeakTable<ImageView, string>();

        public static void SetUrlDrawable(ImageView imageView, string url) => SetUrlDrawable(imageView, url, (Drawable)null);

        public static void SetUrlDrawable(ImageView imageView, string url, int defaultResource) =>
            SetUrlDrawable(imageView, url, defaultResource == 0 ? null : imageView.Resources.GetDrawable(defaultResource));

        public static void SetUrlDrawable(ImageView imageView, string url, Drawable defaultDrawable)
        {
            imageView.SetImageDrawable(defaultDrawable);
            wanted.AddOrUpdate(imageView, url);
            if (string.IsNullOrEmpty(url))
                return;
            Task.Run(async () =>
            {
                Bitmap bitmap = null;
                try
                {
                    using (var response = await Android.Network.Client.GetAsync(url).ConfigureAwait(false))
                        if (response.IsSuccessStatusCode)
                            bitmap = BitmapFactory.Decode(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false), url);
                }
                catch (Exception)
                {
                }
                if (bitmap == null)
                    return;
                Looper.Post(() =>
                {
                    if (wanted.TryGetValue(imageView, out var current) && current == url)
                        imageView.SetImageDrawable(new BitmapDrawable(bitmap));
                }, TimeSpan.Zero);
            });
        }
    }
}
