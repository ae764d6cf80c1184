/*
 * Renders a CustomEntry on Android with an icon drawn at the left of the text field. The icon
 * named by ImageFilename is resolved first through ResourceManager and otherwise by looking up a
 * field of the generated Resource.Drawable class by reflection.
 */
using Android.Graphics.Drawables;
using Android.Views;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Sellatix.Droid.Views;
using Sellatix.Views.Controls;

[assembly: ExportRenderer(typeof(CustomEntry), typeof(CustomEntryRenderer))]
namespace Sellatix.Droid.Views
{
    internal class CustomEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Styling is applied only on first attachment, not when the element is swapped.
            if (e.OldElement == null && e.NewElement != null)
            {
                CustomEntry entry = (CustomEntry)this.Element;
                if (this.Control != null)
                {
                    Control.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                    Control.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(entry.ImageFilename), null, null, null);
                    // The 60 px left padding is in raw pixels and leaves room beside the icon.
                    Control.SetPadding(60, 10, 10, 10);
                }
            }
        }

        /// <summary>
        /// Example: "user.png" maps to the field named "user"; an id of 0 means no such field, and
        /// null is returned when neither lookup finds a drawable.
        /// </summary>
        private Drawable GetDrawable(string filename)
        {
            Drawable drawable = ResourceManager.GetDrawable(this.Resources, filename);

            if (drawable == null)
            {
                int drawableResId = (int)(typeof(Resource.Drawable).GetField(Path.GetFileNameWithoutExtension(filename ?? ""))?.GetValue(null) ?? 0);
                if (drawableResId != 0)
                {
                    var bitmap = global::Android.Graphics.BitmapFactory.DecodeResource(global::Xamarin.Forms.Forms.Context.Resources, drawableResId);
                    if (bitmap != null)
                    {
                        drawable = new BitmapDrawable(bitmap);
                    }
                }
            }

            return drawable;
        }
    }
}
