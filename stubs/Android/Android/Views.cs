// Stand-in for the Android platform (Android.Views): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        CenterVertical = 16,
        Top = 48,
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Content.Res.Resources Resources => Context?.Resources ?? Content.Res.Resources.System;

        public int Id { get; set; } = NoId;

        public ViewStates Visibility { get; set; }

        public ViewGroup Parent { get; internal set; }

        public Color? BackgroundColor { get; private set; }

        public LayerType LayerType { get; private set; }

        public int MinimumWidth { get; set; }

        public int MinimumHeight { get; set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public event EventHandler Click;

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        /// <summary>
        /// The paint argument is ignored in this stub, while Android applies it to the view's
        /// layer.
        /// </summary>
        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>A tap on the view: runs its click handlers; false when it has none.</summary>
        public bool PerformClick()
        {
            var handler = Click;
            if (handler == null)
                return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        /// <summary>This view or the first view under it with the id; null when there is none.</summary>
        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>A plain view wants its minimum size, within what the specs allow.</summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(ResolveSize(MinimumWidth, widthMeasureSpec), ResolveSize(MinimumHeight, heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public static int ResolveSize(int size, int measureSpec)
        {
            int specSize = MeasureSpec.GetSize(measureSpec);
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly:
                    return specSize;
                case MeasureSpecMode.AtMost:
                    return Math.Min(size, specSize);
                default:
                    return size;
            }
        }

        public void Layout(int l, int t, int r, int b)
        {
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Android's Draw also paints the background and foreground; this stub runs only OnDraw and
        /// DispatchDraw, so a color set with SetBackgroundColor is never drawn.
        /// </summary>
        public void Draw(Canvas canvas)
        {
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        public static class MeasureSpec
        {
            const int ModeMask = unchecked((int)0xC0000000);

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // An index past the child count appends the child here, where Android throws
            // IndexOutOfBoundsException.
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in children.ToList())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Children are measured as wrapping their content within this view's room.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android's ViewGroup leaves measuring to its subclasses; this stub gives every group
            // a default that sizes it to its largest visible child.
            int width = MinimumWidth, height = MinimumHeight;
            foreach (var child in children.Where(c => c.Visibility != ViewStates.Gone))
            {
                child.Measure(ChildSpec(widthMeasureSpec), ChildSpec(heightMeasureSpec));
                width = Math.Max(width, child.MeasuredWidth);
                height = Math.Max(height, child.MeasuredHeight);
            }
            SetMeasuredDimension(ResolveSize(width, widthMeasureSpec), ResolveSize(height, heightMeasureSpec));
        }

        internal static int ChildSpec(int parentSpec) =>
            MeasureSpec.GetMode(parentSpec) == MeasureSpecMode.Unspecified
                ? parentSpec
                : MeasureSpec.MakeMeasureSpec(MeasureSpec.GetSize(parentSpec), MeasureSpecMode.AtMost);

        /// <summary>Children sit at the top left corner at their measured size.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Android's ViewGroup.onLayout is abstract; this stub places every visible child at
            // 0,0 at its measured size.
            foreach (var child in children.Where(c => c.Visibility != ViewStates.Gone))
                child.Layout(0, 0, child.MeasuredWidth, child.MeasuredHeight);
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in children.ToList())
            {
                if (child.Visibility != ViewStates.Visible)
                    continue;
                canvas.Save();
                DrawChild(canvas, child, Environment.TickCount64);
                canvas.Restore();
            }
        }

        protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            child.Draw(canvas);
            return false;
        }
    }

    /// <summary>Builds views from the app's layout files (Resources/layout/*.xml), with their android:id values.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var file = Context.Resources.GetResourceFile(resource);
            if (file == null || Context.Resources.GetResourceTypeName(resource) != "layout")
                throw new Java.Lang.RuntimeException($"Resource ID #0x{resource:x} is not a layout");
            var view = Create(XDocument.Load(file, LoadOptions.SetLineInfo).Root);
            // When attachToRoot is false, Android still uses root to build the view's layout
            // params; this stub ignores root then.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Create(XElement element)
        {
            View view;
            switch (element.Name.LocalName)
            {
                case "LinearLayout":
                    view = new Widget.LinearLayout(Context)
                    {
                        Orientation = (string)element.Attribute(AndroidNs + "orientation") == "vertical" ? Widget.Orientation.Vertical : Widget.Orientation.Horizontal,
                    };
                    break;
                case "RelativeLayout": view = new Widget.RelativeLayout(Context); break;
                case "FrameLayout": view = new Widget.FrameLayout(Context); break;
                case "ListView": view = new Widget.ListView(Context); break;
                case "ImageView": view = new Widget.ImageView(Context); break;
                case "TextView": view = new Widget.TextView(Context); break;
                case "EditText": view = new Widget.EditText(Context); break;
                case "View": view = new View(Context); break;
                // Android inflates any view class by name and handles merge and include tags; this
                // stub knows only the tags above and throws for all others.
                default:
                    throw new Java.Lang.RuntimeException($"Binary XML file line #{((System.Xml.IXmlLineInfo)element).LineNumber}: Error inflating class {element.Name.LocalName}");
            }

            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
                view.Id = Context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
            // The text is taken exactly as written: unlike Android, this stub does not resolve a
            // @string/ reference.
            if (view is Widget.TextView text && element.Attribute(AndroidNs + "text") != null)
                text.Text = (string)element.Attribute(AndroidNs + "text");
            var src = (string)element.Attribute(AndroidNs + "src");
            if (view is Widget.ImageView image && src != null && src.StartsWith("@drawable/"))
                image.SetImageDrawable(Context.Resources.GetDrawable(Context.Resources.GetIdentifier(src.Substring(10), "drawable", null)));

            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(child));
            return view;
        }
    }
}
