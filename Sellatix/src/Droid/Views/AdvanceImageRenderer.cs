/*
 * Renders an AdvanceImage on Android, loading its ImageUrl either from the web or from a drawable
 * resource, with an optional placeholder shown first. Attaching an element wires a tap gesture to
 * the element's Command, shows the placeholder and starts the load. An ImageUrl change starts a
 * new load. When IsCircle is set, child drawing is clipped to a centred circle. Load failures
 * outside the URL helper's own runtime errors are reported back through RaiseStateChanged with the
 * Error state.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Sellatix.Views.Controls; 
using Sellatix.Droid.Views;
using Koush;
using Android.Graphics.Drawables;
using System.IO;

[assembly: ExportRenderer(typeof(AdvanceImage), typeof(AdvanceImageRenderer))]
namespace Sellatix.Droid.Views
{
    internal class AdvanceImageRenderer : ImageRenderer
    {
        /// <summary>
        /// The attached element, cast once in OnElementChanged and read by the tap handler, drawing
        /// and loading code.
        /// </summary>
        AdvanceImage advanceImage;
        /// <summary>
        /// Last URL handed to SetImageUrl, written on every call including null.
        /// </summary>
        private volatile string RequestedImage;
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                // Clipping to a Path is not hardware-accelerated before API 18, so older devices
                // switch to a software layer for the circle clip in DrawChild.
                if (Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr2)
                {
                    SetLayerType(LayerType.Software, null);
                }
            }

            if (e.NewElement != null)
            {
                advanceImage = e.NewElement as AdvanceImage;
                // Command and CommandParameter are read at tap time, so later changes to them
                // apply; a null Command or a false CanExecute skips execution.
                advanceImage.GestureRecognizers.Add(new TapGestureRecognizer(v =>
                {
                    if (advanceImage.Command == null)
                    { return; }
                    if (advanceImage.Command.CanExecute(advanceImage.CommandParameter))
                    {
                        advanceImage.Command.Execute(advanceImage.CommandParameter);
                    }
                }));
                // The placeholder is set before loading starts, so it stays visible while a remote
                // image downloads.
                if (!string.IsNullOrEmpty(advanceImage.ImagePlaceholder))
                {
                    var d = global::Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(this.Context.Resources, this.advanceImage.ImagePlaceholder);
                    this.Control.SetImageDrawable(d);
                }
                this.SetImageUrl(this.advanceImage.ImageUrl);
            }
        }



        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // A change to ImageUrl starts a fresh load.
            if (e.PropertyName == "ImageUrl")
            {
                this.SetImageUrl(advanceImage.ImageUrl);
            }
        }



        /// <summary>
        /// Example: a 200×150 view gives radius min(200,150)/2 = 75; with borderThickness 0 the
        /// inner radius stays 75, so a circle of radius 75 centred at (100,75) clips the child. Any
        /// exception skips the clip, and the child is drawn unclipped.
        /// </summary>
        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            if (advanceImage.IsCircle)
            {
                try
                {
                    int borderThickness = 0;
                    int radius = global::System.Math.Min(this.Width, this.Height) / 2;
                    int innerRadius = radius - borderThickness / 2;
                    if (innerRadius > 0)
                    {
                        Android.Graphics.Path path = new Android.Graphics.Path();
                        path.AddCircle(this.Width / 2, this.Height / 2, innerRadius, Android.Graphics.Path.Direction.Ccw);


                        canvas.ClipPath(path);
                        path.Dispose();


                    }


                    return base.DrawChild(canvas, child, drawingTime);
                }
                catch (System.Exception ex)
                {
                }
            }

            return base.DrawChild(canvas, child, drawingTime);
        }


        /// <summary>
        /// Returns a power-of-two downsampling factor. Example: a 4000×3000 source with a 500×500
        /// request halves to 2000×1500; the factor grows 1→2→4 and stops at 4 because 2000/4 is not
        /// above 500, giving a 1000×750 bitmap.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            var height = (float)options.OutHeight;
            var width = (float)options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return (int)inSampleSize;
        }

        /// <summary>
        /// Nothing happens while there is no native control or when url is null. http and https
        /// URLs go to UrlImageViewHelper, with the placeholder if one is named; any other string is
        /// treated as a drawable resource name.
        /// </summary>
        private void SetImageUrl(string url)
        {
            if (Control == null)
                return;

            RequestedImage = url;

            if (url != null)
            {
                try
                {
                    Drawable placeholder;
                    if (url.StartsWith("http://") || url.StartsWith("https://"))
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(advanceImage.ImagePlaceholder))
                            {
                                placeholder = global::Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(Context.Resources, advanceImage.ImagePlaceholder);
                                //This does the image setting
                                UrlImageViewHelper.SetUrlDrawable(Control, url, placeholder);
                            }
                            else
                            {
                                UrlImageViewHelper.SetUrlDrawable(Control, url);
                            }

                        }
                        catch (Java.Lang.RuntimeException)
                        {
                        }


                    }
                    else
                    {
                        // A local value is looked up as a resource name and shown directly, making
                        // the control visible first.
                        placeholder = global::Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(Context.Resources, url);
                        Control.Visibility = ViewStates.Visible;
                        Control.SetImageDrawable(placeholder);
                    }

                }
                catch (System.Exception ex)
                {
                    // Java runtime errors from the URL helper are caught inside and raise no
                    // state; other failures, such as a failed resource lookup, report Error to the
                    // element.
                    advanceImage.RaiseStateChanged(AdvanceImage.StateEnum.Error);
                }
            }

            
          
        }
    }
}
