// Stand-in for the Android platform (Xamarin.Forms.Platform.Android renderers): not a rebuilt Android, just enough
// for Sellatix's Droid code to run.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AContext = Android.Content.Context;
using AEditText = Android.Widget.EditText;
using AImageView = Android.Widget.ImageView;
using ATextView = Android.Widget.TextView;
using ATypeface = Android.Graphics.Typeface;
using ATypefaceStyle = Android.Graphics.TypefaceStyle;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AViewStates = Android.Views.ViewStates;
using AWebView = Android.Webkit.WebView;
using AWebViewClient = Android.Webkit.WebViewClient;
using AClientError = Android.Webkit.ClientError;
using MeasureSpecMode = Android.Views.MeasureSpecMode;

// The platform's own renderers; an app's [ExportRenderer] for the same type replaces them.
[assembly: ExportRenderer(typeof(Page), typeof(PageRenderer))]
[assembly: ExportRenderer(typeof(Image), typeof(ImageRenderer))]
[assembly: ExportRenderer(typeof(Entry), typeof(EntryRenderer))]
[assembly: ExportRenderer(typeof(Label), typeof(LabelRenderer))]
[assembly: ExportRenderer(typeof(WebView), typeof(WebViewRenderer))]
[assembly: ExportRenderer(typeof(ListView), typeof(ListViewRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }

        AViewGroup ViewGroup { get; }

        AView View { get; }

        void SetElement(VisualElement element);

        void UpdateLayout();
    }

    /// <summary>
    /// The native view of a Forms element. With AutoPackage (the default) it creates the renderers of the
    /// elements under its element, keeps them as its child views and follows elements added later. A click on
    /// it (View.PerformClick) is a tap: it runs the element's tap gesture recognizers.
    /// </summary>
    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        internal VisualElementPackager packager;

        protected VisualElementRenderer(AContext context) : base(context)
        {
            // In this stub a tap arrives only through the view's Click event (View.PerformClick or
            // a click on it); Xamarin.Forms' Android renderers instead recognize tap gestures from
            // the view's touch events.
            Click += OnClick;
        }

        protected VisualElementRenderer() : this(Forms.Context)
        {
        }

        protected bool AutoPackage { get; set; } = true;

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AViewGroup ViewGroup => this;

        public AView View => this;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnPropertyChangedHandler;
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnPropertyChangedHandler;
                UpdateVisibility();
                if (AutoPackage && packager == null)
                {
                    packager = new VisualElementPackager(this);
                    packager.Load();
                }
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
                UpdateVisibility();
        }

        void OnPropertyChangedHandler(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        void UpdateVisibility() => Visibility = Element.IsVisible ? AViewStates.Visible : AViewStates.Invisible;

        /// <summary>Places this view where the element's bounds say, within the parent renderer's view.</summary>
        public virtual void UpdateLayout()
        {
            if (Element == null || Element.Width < 0 || Element.Height < 0)
                return;
            double x = Element.X, y = Element.Y;
            var owner = (Parent as IVisualElementRenderer)?.Element;
            for (var ancestor = Element.Parent as VisualElement; ancestor != null && ancestor != owner; ancestor = ancestor.Parent as VisualElement)
            {
                x += ancestor.X;
                y += ancestor.Y;
            }
            var density = Resources.DisplayMetrics.Density;
            int left = (int)Math.Round(x * density), top = (int)Math.Round(y * density);
            int width = (int)Math.Round(Element.Width * density), height = (int)Math.Round(Element.Height * density);
            Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            Layout(left, top, left + width, top + height);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) => packager?.LayoutChildren();

        void OnClick(object sender, EventArgs e)
        {
            if (Element is global::Xamarin.Forms.View view)
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    tap.SendTapped(view);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                packager?.Dispose();
                packager = null;
                if (Element != null)
                {
                    Element.PropertyChanged -= OnPropertyChangedHandler;
                    if (Platform.GetRenderer(Element) == this)
                        Platform.SetRenderer(Element, null);
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Creates and holds the renderers of the elements under a renderer's element.</summary>
    sealed class VisualElementPackager : IDisposable
    {
        readonly IVisualElementRenderer owner;
        readonly List<IVisualElementRenderer> children = new List<IVisualElementRenderer>();
        VisualElement element;

        public VisualElementPackager(IVisualElementRenderer owner)
        {
            this.owner = owner;
        }

        public void Load()
        {
            element = owner.Element;
            foreach (var child in element.LogicalChildren.ToList())
                Attach(child);
            element.DescendantAdded += OnDescendantAdded;
            element.DescendantRemoved += OnDescendantRemoved;
        }

        public void Attach(Element e)
        {
            if (e is VisualElement visual && Platform.HasRenderer(visual))
            {
                var renderer = Platform.GetRenderer(visual);
                if (renderer == null)
                {
                    renderer = Platform.CreateRenderer(visual);
                    Platform.SetRenderer(visual, renderer);
                }
                if (renderer.View.Parent != owner.ViewGroup)
                {
                    renderer.View.RemoveFromParent();
                    owner.ViewGroup.AddView(renderer.View);
                }
                if (!children.Contains(renderer))
                    children.Add(renderer);
                return;
            }
            // An element without a renderer of its own is drawn by this one.
            if (e is VisualElement drawnHere)
                ((IVisualElementController)drawnHere).IsPlatformEnabled = true;
            foreach (var child in e.LogicalChildren.ToList())
                Attach(child);
        }

        void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement visual && Platform.GetRenderer(visual) == null && NearestRendered(visual.Parent) == element)
                Attach(visual);
        }

        void OnDescendantRemoved(object sender, ElementEventArgs e)
        {
            var renderer = e.Element is VisualElement visual ? Platform.GetRenderer(visual) : null;
            if (renderer != null && children.Remove(renderer))
                renderer.View.RemoveFromParent();
        }

        /// <summary>Lets go of the renderers of elements under none of the views shown, such as a list's removed rows.</summary>
        public void DetachAllBut(ISet<Element> shown)
        {
            foreach (var child in children.Where(c => !IsUnder(c.Element, shown)).ToList())
            {
                children.Remove(child);
                child.View.RemoveFromParent();
            }
        }

        static bool IsUnder(Element e, ISet<Element> roots)
        {
            while (e != null && !roots.Contains(e))
                e = e.Parent;
            return e != null;
        }

        static Element NearestRendered(Element e)
        {
            while (e != null && !(e is VisualElement visual && Platform.GetRenderer(visual) != null))
                e = e.Parent;
            return e;
        }

        public void LayoutChildren()
        {
            foreach (var child in children.ToList())
                child.UpdateLayout();
        }

        public void Dispose()
        {
            if (element == null)
                return;
            element.DescendantAdded -= OnDescendantAdded;
            element.DescendantRemoved -= OnDescendantRemoved;
            foreach (var child in children)
                child.Dispose();
            children.Clear();
            element = null;
        }
    }

    /// <summary>The renderer of an element whose type has none of its own.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
    }

    /// <summary>
    /// A list: renders the views of its cells, its header and its footer (none of them a logical child), and
    /// follows rows added or removed later and a new header or footer.
    /// </summary>
    public class ListViewRenderer : VisualElementRenderer<ListView>
    {
        /// <summary>
        /// In this stub every row's cell view becomes a child view placed at its element's bounds,
        /// all rows at once and with no scrolling native list; Xamarin.Forms' ListViewRenderer
        /// shows rows through an Android ListView and its adapter.
        /// </summary>
        readonly List<Cell> cells = new List<Cell>();

        static ITemplatedItemsList<Cell> Rows(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems;

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
                Rows(e.OldElement).CollectionChanged -= OnRowsChanged;
            if (e.NewElement != null)
            {
                Rows(e.NewElement).CollectionChanged += OnRowsChanged;
                OnRowsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "HeaderElement" || e.PropertyName == "FooterElement")
                AttachRows();
        }

        /// <summary>
        /// Takes the list's cell of each row; a recycling list's row keeps its cell while its item stays in the
        /// list. The list may tell a change late: the rows are read as they are now.
        /// </summary>
        void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var rows = Rows(Element);
            var recycles = (Element.CachingStrategy & ListViewCachingStrategy.RecycleElement) != 0;
            var old = new List<Cell>(cells);
            cells.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                var cell = (recycles ? old.FirstOrDefault(c => c.BindingContext == rows.ListProxy[i]) : null) ?? rows[i];
                old.Remove(cell);
                cells.Add(cell);
            }
            AttachRows();
        }

        void AttachRows()
        {
            var list = (IListViewController)Element;
            var views = cells.OfType<ViewCell>().Select(c => (Element)c.View).Concat(new[] { list.HeaderElement, list.FooterElement }).Where(v => v != null).ToList();
            foreach (var view in views)
                packager?.Attach(view);
            packager?.DetachAllBut(new HashSet<Element>(views));
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        /// <summary>A flyout page is told where its flyout (a drawer, 80% wide at most 320) and detail go.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Xamarin.Forms gives a FlyoutPage its own renderer built on a drawer layout; in this
            // stub the plain page renderer only sets the flyout and detail bounds and forces the
            // page to lay out again when they change.
            if (Element is IFlyoutPageController flyout)
            {
                var density = Resources.DisplayMetrics.Density;
                double width = (r - l) / density, height = (b - t) / density;
                var flyoutBounds = new Rectangle(0, 0, Math.Min(width * 0.8, 320), height);
                var detailBounds = new Rectangle(0, 0, width, height);
                if (flyout.FlyoutBounds != flyoutBounds || flyout.DetailBounds != detailBounds)
                {
                    flyout.FlyoutBounds = flyoutBounds;
                    flyout.DetailBounds = detailBounds;
                    Element.ForceLayout();
                }
            }
            base.OnLayout(changed, l, t, r, b);
        }
    }

    /// <summary>A renderer that shows its element with one native control filling it.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer()
        {
            AutoPackage = false;
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            if (Control == null)
                return;
            Control.Measure(MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly));
            Control.Layout(0, 0, r - l, b - t);
        }
    }

    /// <summary>Shows a file image source (a drawable of the app) in an ImageView.</summary>
    public class ImageRenderer : ViewRenderer<Image, AImageView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new AImageView(Context));
            UpdateBitmap();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Image.SourceProperty.PropertyName)
                UpdateBitmap();
        }

        void UpdateBitmap()
        {
            // Only a FileImageSource is shown in this stub; a source of another kind, such as a
            // URI or a stream, leaves the previous drawable in place, and the image's Aspect is
            // never read, whereas Xamarin.Forms' ImageRenderer loads those sources and applies the
            // aspect.
            if (Element.Source is FileImageSource file)
                Control.SetImageDrawable(ResourceManager.GetDrawable(Context.Resources, file.File));
            else if (Element.Source == null)
                Control.SetImageDrawable(null);
        }
    }

    /// <summary>Shows the entry's text in an EditText.</summary>
    public class EntryRenderer : ViewRenderer<Entry, AEditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new AEditText(Context));
            // This stub copies only the text into the EditText: placeholder, colors, font and
            // keyboard are not applied, and typing in the EditText does not flow back to
            // Entry.Text, all of which Xamarin.Forms' EntryRenderer handles.
            Control.Text = Element.Text ?? "";
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName)
                Control.Text = Element.Text ?? "";
        }
    }

    /// <summary>Shows the label's text in a TextView with the system face in the label's bold/italic style.</summary>
    public class LabelRenderer : ViewRenderer<Label, ATextView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new ATextView(Context));
            UpdateText();
            UpdateFont();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName || e.PropertyName == Label.FormattedTextProperty.PropertyName)
                UpdateText();
            else if (e.PropertyName == Label.FontAttributesProperty.PropertyName)
                UpdateFont();
        }

        void UpdateText() => Control.Text = Element.FormattedText?.ToString() ?? Element.Text ?? "";

        /// <summary>
        /// Only bold and italic on the default face are applied in this stub; the label's font
        /// family, font size, text color and alignment, which Xamarin.Forms' LabelRenderer applies,
        /// are ignored.
        /// </summary>
        void UpdateFont()
        {
            var style = ATypefaceStyle.Normal;
            if ((Element.FontAttributes & FontAttributes.Bold) != 0)
                style |= ATypefaceStyle.Bold;
            if ((Element.FontAttributes & FontAttributes.Italic) != 0)
                style |= ATypefaceStyle.Italic;
            Control.Typeface = style == ATypefaceStyle.Normal ? ATypeface.Default : ATypeface.Create(ATypeface.Default, style);
        }
    }

    /// <summary>
    /// Loads the web view's source into an Android WebView: a URL source with an HTTP GET (after Navigating,
    /// which may cancel it), an HTML source as given; then raises the element's Navigated with Success, or
    /// Failure when the page could not be fetched.
    /// </summary>
    public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
    {
        public const string AssetBaseUrl = "file:///android_asset/";

        public WebViewRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
            {
                var webView = new AWebView(Context);
                webView.SetWebViewClient(new FormsWebViewClient(this));
                SetNativeControl(webView);
            }
            Load();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Load();
        }

        void Load() => Element.Source?.Load(this);

        public void LoadHtml(string html, string baseUrl) => Control.LoadDataWithBaseURL(baseUrl ?? AssetBaseUrl, html, "text/html", "UTF-8", null);

        public void LoadUrl(string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)Element).SendNavigating(args);
            if (!args.Cancel)
                Control.LoadUrl(url);
        }

        sealed class FormsWebViewClient : AWebViewClient
        {
            readonly WebViewRenderer renderer;
            WebNavigationResult result = WebNavigationResult.Success;

            public FormsWebViewClient(WebViewRenderer renderer)
            {
                this.renderer = renderer;
            }

            public override void OnPageStarted(AWebView view, string url, global::Android.Graphics.Bitmap favicon) => result = WebNavigationResult.Success;

            public override void OnReceivedError(AWebView view, AClientError errorCode, string description, string failingUrl) =>
                result = errorCode == AClientError.Timeout ? WebNavigationResult.Timeout : WebNavigationResult.Failure;

            public override void OnPageFinished(AWebView view, string url)
            {
                var element = renderer.Element;
                if (element == null)
                    return;
                ((IWebViewController)element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, element.Source, url, result));
            }
        }
    }
}
