// Stand-in for the Android platform (Xamarin.Forms.Platform.Android: Platform, ResourceManager, ViewExtensions):
// not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms.Internals;
using AResources = Android.Content.Res.Resources;
using ADrawable = Android.Graphics.Drawables.Drawable;
using ABitmapDrawable = Android.Graphics.Drawables.BitmapDrawable;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        /// <summary>The renderer of an element, kept on the element itself.</summary>
        public static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        /// <summary>The renderer created for the element, or null if it has none yet.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        /// <summary>Gives the element its renderer (null takes it away); an element with a renderer is on the platform.</summary>
        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            bindable.SetValue(RendererProperty, value);
            ((IVisualElementController)bindable).IsPlatformEnabled = value != null;
        }

        /// <summary>
        /// Creates the renderer registered (with [ExportRenderer], through Xamarin.Forms' Registrar) for the
        /// element's type or its nearest base type, or a DefaultRenderer, and gives it the element.
        /// </summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var type = RendererType(element);
            var renderer = type != null ? (IVisualElementRenderer)Activator.CreateInstance(type) : new DefaultRenderer();
            renderer.SetElement(element);
            return renderer;
        }

        internal static bool HasRenderer(VisualElement element) => RendererType(element) != null;

        static Type RendererType(VisualElement element)
        {
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            return type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type) ? type : null;
        }

        /// <summary>The size the native view would take: text by its length and font size, images by their bitmap.</summary>
        internal static SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14, minHeight = 0, extraWidth = 0;
            switch (view)
            {
                case Label label:
                    text = label.FormattedText?.ToString() ?? label.Text;
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    minHeight = 48;
                    extraWidth = 32;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    minHeight = 48;
                    break;
                case Image _:
                    var bitmap = ((GetRenderer(view) as ImageRenderer)?.Control?.Drawable as ABitmapDrawable)?.Bitmap;
                    var density = AResources.System.DisplayMetrics.Density;
                    return new SizeRequest(bitmap == null ? Size.Zero : new Size(bitmap.Width / density, bitmap.Height / density));
                case ActivityIndicator _:
                case Switch _:
                    return new SizeRequest(new Size(48, 48));
            }
            if (text == null)
                return new SizeRequest(new Size(0, minHeight));
            double charWidth = fontSize * 0.55, lineHeight = fontSize * 1.2;
            double width = Math.Min(text.Length * charWidth + extraWidth, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            int lines = width <= 0 ? 1 : Math.Max(1, (int)Math.Ceiling((text.Length * charWidth + extraWidth) / width));
            return new SizeRequest(new Size(width, Math.Max(lines * lineHeight, minHeight)));
        }
    }

    public static class ResourceManager
    {
        /// <summary>
        /// The app drawable named like the file (without its extension, e.g. "tab1.png" is tab1, matched also
        /// case-insensitively); null when Resource.Drawable has no such name.
        /// </summary>
        public static ADrawable GetDrawable(this AResources resource, string name)
        {
            int id = GetDrawableId(resource, name);
            return id == 0 ? null : resource.GetDrawable(id);
        }

        static int GetDrawableId(AResources resource, string name)
        {
            if (string.IsNullOrEmpty(name))
                return 0;
            var title = Path.GetFileNameWithoutExtension(name);
            int id = resource.GetIdentifier(title, "drawable", null);
            return id != 0 ? id : resource.GetIdentifier(title.ToLowerInvariant(), "drawable", null);
        }
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this AView view) => view?.Parent?.RemoveView(view);
    }
}
