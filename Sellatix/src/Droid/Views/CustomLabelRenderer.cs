/*
 * Replaces the typeface of every Xamarin.Forms Label on Android with a font loaded from the app's
 * assets, choosing the bold or italic file when the current typeface has that style.
 */
using Android.Graphics;
using Sellatix.Views.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(Sellatix.Droid.Views.CustomLabelRenderer))]

namespace Sellatix.Droid.Views
{

    public class CustomLabelRenderer : LabelRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            try
            {

               

                // Create a font using the asset
               
                var textView = Control;
                {

                    var face = Typeface.CreateFromAsset(Forms.Context.Assets, "marine.ttf");
                    if (textView.Typeface != null)
                    {
                        if (textView.Typeface.IsBold)
                            face = Typeface.CreateFromAsset(Forms.Context.Assets, "marine-bold.ttf");

                        // Italic is checked after bold, so a bold-italic label gets the italic
                        // file.
                        if (textView.Typeface.IsItalic)
                            face = Typeface.CreateFromAsset(Forms.Context.Assets, "marine-regular-italic.ttf");
                    }
                    textView.Typeface = face;
                   
                }
               
            }
            catch (Exception ex) { }
        }

    }
}
