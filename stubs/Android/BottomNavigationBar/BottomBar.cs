// Stand-in for the BottomNavigationBar library (C# port of roughike's BottomBar, on the Android platform stand-in):
// not a rebuilt Android, just enough for Sellatix's Droid code to run.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using BottomNavigationBar.Listeners;

namespace BottomNavigationBar.Listeners
{
    public interface IOnTabClickListener
    {
        void OnTabSelected(int position);

        void OnTabReSelected(int position);
    }
}

namespace BottomNavigationBar
{
    public class BottomBarTab
    {
        public BottomBarTab(Drawable icon, string title)
        {
            Icon = icon;
            Title = title;
        }

        public Drawable Icon { get; }

        public string Title { get; }
    }

    /// <summary>
    /// A row of tabs (ItemContainer holds one view per tab: its icon and its title). A click on a tab view,
    /// or SelectTabAtPosition, selects it and tells the listener: OnTabSelected for another tab,
    /// OnTabReSelected for the selected one. Setting the items selects the first tab.
    /// </summary>
    public class BottomBar : RelativeLayout
    {
        const int TabHeightDp = 56;

        readonly LinearLayout itemContainer;
        IOnTabClickListener listener;

        public BottomBar(Context context) : base(context)
        {
            itemContainer = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(itemContainer);
        }

        public ViewGroup ItemContainer => itemContainer;

        public int CurrentTabPosition { get; private set; }

        public bool IsFixedMode { get; private set; }

        public void SetOnTabClickListener(IOnTabClickListener listener)
        {
            this.listener = listener;
            if (itemContainer.ChildCount > 0)
                listener?.OnTabSelected(CurrentTabPosition);
        }

        public void UseFixedMode() => IsFixedMode = true;

        public void SetItems(params BottomBarTab[] bottomBarItems)
        {
            itemContainer.RemoveAllViews();
            int height = (int)(TabHeightDp * Resources.DisplayMetrics.Density);
            for (int i = 0; i < bottomBarItems.Length; i++)
            {
                var tab = new LinearLayout(Context) { Orientation = Orientation.Vertical, MinimumHeight = height };
                var icon = new ImageView(Context);
                icon.SetImageDrawable(bottomBarItems[i].Icon);
                tab.AddView(icon);
                tab.AddView(new TextView(Context) { Text = bottomBarItems[i].Title ?? "" });
                int position = i;
                tab.Click += (sender, e) => SelectTabAtPosition(position, true);
                itemContainer.AddView(tab);
            }
            CurrentTabPosition = 0;
            if (bottomBarItems.Length > 0)
                listener?.OnTabSelected(0);
        }

        public void SelectTabAtPosition(int position, bool animate)
        {
            if (position < 0 || position >= itemContainer.ChildCount)
                return;
            if (position == CurrentTabPosition)
            {
                listener?.OnTabReSelected(position);
                return;
            }
            CurrentTabPosition = position;
            listener?.OnTabSelected(position);
        }
    }
}
