// Stand-in for the Android platform (Android.Widget): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>The drawable shown, or null.</summary>
        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class TextView : View
    {
        Drawable[] compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = "";

        public Typeface Typeface { get; set; } = Typeface.Default;

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;

        /// <summary>The drawables on the left, top, right and bottom of the text.</summary>
        public Drawable[] GetCompoundDrawables() => (Drawable[])compoundDrawables.Clone();

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) =>
            compoundDrawables = new[] { left, top, right, bottom };
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    /// <summary>Lays its children out in a row (sharing the width equally) or in a column.</summary>
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        IEnumerable<View> Shown => Enumerable.Range(0, ChildCount).Select(GetChildAt).Where(c => c.Visibility != ViewStates.Gone);

        /// <summary>
        /// Unlike Android's LinearLayout, which sizes children by their layout params and weights,
        /// this stub ignores both. A horizontal row with an exact width gives each shown child an
        /// equal share (1080 over 7 children is 154 each, 1078 in all). Otherwise children wrap
        /// their content side by side or stacked.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var shown = Shown.ToList();
            int width = 0, height = 0;
            if (Orientation == Orientation.Horizontal && shown.Count > 0 && MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly)
            {
                int each = MeasureSpec.GetSize(widthMeasureSpec) / shown.Count;
                foreach (var child in shown)
                {
                    child.Measure(MeasureSpec.MakeMeasureSpec(each, MeasureSpecMode.Exactly), ChildSpec(heightMeasureSpec));
                    height = Math.Max(height, child.MeasuredHeight);
                }
                width = each * shown.Count;
            }
            else
            {
                foreach (var child in shown)
                {
                    child.Measure(ChildSpec(widthMeasureSpec), ChildSpec(heightMeasureSpec));
                    if (Orientation == Orientation.Horizontal)
                    {
                        width += child.MeasuredWidth;
                        height = Math.Max(height, child.MeasuredHeight);
                    }
                    else
                    {
                        width = Math.Max(width, child.MeasuredWidth);
                        height += child.MeasuredHeight;
                    }
                }
            }
            SetMeasuredDimension(ResolveSize(Math.Max(width, MinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(height, MinimumHeight), heightMeasureSpec));
        }

        /// <summary>
        /// Unlike Android, this stub ignores padding, margins and gravity and places the children
        /// edge to edge from the top left corner.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int offset = 0;
            foreach (var child in Shown)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    child.Layout(offset, 0, offset + child.MeasuredWidth, child.MeasuredHeight);
                    offset += child.MeasuredWidth;
                }
                else
                {
                    child.Layout(0, offset, child.MeasuredWidth, offset + child.MeasuredHeight);
                    offset += child.MeasuredHeight;
                }
            }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event EventHandler DataSetChanged;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>A tap on the row at this position (headers count): runs the ItemClick handlers.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            var handler = ItemClick;
            if (handler == null)
                return false;
            handler(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    /// <summary>
    /// A list whose children are its rows: the header views, one view per adapter item (from the adapter's
    /// GetView), then the footer views. The rows are built again when the adapter is set or says its data changed.
    /// </summary>
    public class ListView : AdapterView
    {
        readonly List<View> headers = new List<View>();
        readonly List<View> footers = new List<View>();
        List<View> rows = new List<View>();
        BaseAdapter adapter;

        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                    adapter.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter != null)
                    adapter.DataSetChanged += OnDataSetChanged;
                Populate();
            }
        }

        public int HeaderViewsCount => headers.Count;

        public int FooterViewsCount => footers.Count;

        /// <summary>
        /// This stub ignores data and isSelectable, which Android uses for the header's item and
        /// for whether the header can be selected.
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable)
        {
            headers.Add(v);
            Populate();
        }

        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable)
        {
            footers.Add(v);
            Populate();
        }

        void OnDataSetChanged(object sender, EventArgs e) => Populate();

        /// <summary>
        /// Android's ListView makes only the rows that fit on screen and recycles views by type.
        /// This stub builds a view for every item and offers the old row at the same index as
        /// convertView.
        /// </summary>
        void Populate()
        {
            RemoveAllViews();
            foreach (var header in headers)
                AddView(header);
            var previous = rows;
            rows = new List<View>();
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                var row = adapter.GetView(i, i < previous.Count ? previous[i] : null, this);
                rows.Add(row);
                AddView(row);
            }
            foreach (var footer in footers)
                AddView(footer);
        }
    }
}
