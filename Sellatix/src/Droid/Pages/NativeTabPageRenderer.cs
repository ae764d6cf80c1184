/*
 * Renders a NativeTabPage on Android as a BottomBar along the bottom edge, with the selected child
 * page's native view filling the space above it. When an element is attached, one tab is built per
 * child page from its Icon and Title, and tab 0 is shown. A tab click goes through OnTabSelected
 * to ShowPage, which switches pages only when the index differs from the last one shown. A switch
 * hides the old page's view and shows the new one. Page renderers are created once, added as child
 * views and kept, so later visits only toggle visibility.
 */
using Sellatix.Droid.Pages;
using Sellatix.Pages;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Xamarin.Forms.Xaml;
using BottomNavigationBar;
using BottomNavigationBar.Listeners;

[assembly: ExportRenderer(typeof(NativeTabPage), typeof(NativeTabPageRenderer))]

namespace Sellatix.Droid.Pages
{
	class NativeTabPageRenderer : VisualElementRenderer<NativeTabPage>, IOnTabClickListener
	{
		#region Private fields
		/// <summary>
		/// Rebuilt by PopulateChildren for each new element, and placed along the bottom edge in
		/// OnLayout.
		/// </summary>
		BottomBar _bottomBar;
		/// <summary>
		/// Page whose native view is visible; null before the first tab is shown and after
		/// ClearElement disposes it.
		/// </summary>
		Page _currentPage = null;
        /// <summary>
        /// Index last passed to ShowPage; -1 means none, so the first ShowPage(0) always switches.
        /// </summary>
        int _lastSelectedTabIndex = -1;
        #endregion
        #region Constructors
        public NativeTabPageRenderer()
		{
			// Child renderers are not packaged automatically; LoadCurrentPage creates each page's
			// renderer and adds its view itself.
			AutoPackage = false;
		}
		#endregion
		/// <summary>
		/// Called by the BottomBar through IOnTabClickListener; position matches the index in
		/// Element.Children because tabs are built in that order.
		/// </summary>
		public void OnTabSelected(int position)
        {
            LoadPageContent(position);           
        }

        /// <summary>
        /// Tapping the active tab leaves the page as it is.
        /// </summary>
        public void OnTabReSelected(int position)
        {/*do noting*/}


        #region ElementChanged

        protected override void OnElementChanged(ElementChangedEventArgs<NativeTabPage> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement != null)
			{
				ClearElement(e.OldElement);
			}
			if (e.NewElement != null)
			{
				InitializeElement(e.NewElement);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				ClearElement(Element);
			base.Dispose(disposing);
		}
		#endregion


		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
     

            if (Element == null)
			{
				return;
			}

			var width = r - l;
			var height = b - t;
            // The first measure lets the bar size itself within the available height; the second
            // fixes it to its item container's measured height so the layout below uses a settled
            // value.
            _bottomBar.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.AtMost));
            _bottomBar.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(_bottomBar.ItemContainer.MeasuredHeight, MeasureSpecMode.Exactly));

            int tabHeight = _bottomBar.ItemContainer.MeasuredHeight;
            // Example: b = 1920 and a 168 px tab strip place the bar from y = 1752 to 1920.
            _bottomBar.Layout(0, b - tabHeight, width, b);

            var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
			var density = metrics.Density;
			var containerWidth = width / density;
			// Forms layout works in density-independent units, so pixels are divided by density:
			// 1080 px wide at density 3 gives 360, and 1920 − 168 = 1752 px high gives 584.
			var containerHeight = (height - tabHeight) / density;

			if (_currentPage != null)
			{
				// Only the visible page is laid out; hidden pages keep their last layout.
				var renderer = Platform.GetRenderer(_currentPage);
				renderer.Element.Measure(containerWidth, containerHeight, MeasureFlags.None);
				renderer.Element.Layout(new Rectangle(0, 0, containerWidth, containerHeight));
				renderer.UpdateLayout();
			}
		}

		#region Element setup
		void InitializeElement(NativeTabPage element)
		{
			PopulateChildren(element);
        }

		/// <summary>
		/// Needs at least one child page, since tab 0 is indexed directly when the new bar is
		/// shown.
		/// </summary>
		void PopulateChildren(NativeTabPage element)
		{
			if (_bottomBar != null)
				_bottomBar.RemoveFromParent();
            
            _bottomBar = CreateBottomBar(element.Children);
            AddView(_bottomBar);
            LoadPageContent(0);
        }

		/// <summary>
		/// When a page is showing, removes and disposes its native view and renderer, then detaches
		/// and disposes the bottom bar.
		/// </summary>
		void ClearElement(NativeTabPage element)
		{
     
            // A new element's first tab must pass the change check in ShowPage again.
            _lastSelectedTabIndex = -1;
            if (_currentPage != null)
            {
                var renderer = Platform.GetRenderer(_currentPage);
                if (renderer != null)
                {
                    renderer.ViewGroup.RemoveFromParent();
                    renderer.ViewGroup.Dispose();
                    renderer.Dispose();
                    _currentPage = null;
                }

                if (_bottomBar != null)
                {
                    _bottomBar.RemoveFromParent();
                    _bottomBar.Dispose();
                    _bottomBar = null;
                }
            }
        }

		/// <summary>
		/// Fixed mode with this renderer as listener, so every tab click reaches OnTabSelected.
		/// </summary>
		BottomBar CreateBottomBar(IEnumerable<Page> pageIntents)
		{
            var tabs = new BottomBar(Context);           
            tabs.SetOnTabClickListener(this);            
            tabs.UseFixedMode();
            PopulateBottomBarItems(tabs, pageIntents);
			tabs.ItemContainer.SetBackgroundColor(Android.Graphics.Color.White);
            return tabs;
		}

		/// <summary>
		/// Icons are resolved from each page's Icon name through ResourceManager; tab order follows
		/// the page sequence, which keeps positions aligned with Children.
		/// </summary>
		void PopulateBottomBarItems(BottomBar bar, IEnumerable<Page> pages)
		{   
            var items = pages.Select(x =>
            {
                return new BottomBarTab(ResourceManager.GetDrawable(Context.Resources, x.Icon), x.Title);
            });

            bar.SetItems(items.ToArray());
        }
        #endregion
        void LoadPageContent(int position)
        {           
            ShowPage(position);            
        }



        /// <summary>
        /// Example: tapping tab 2 while 2 is already recorded does nothing; tapping 1 sets
        /// CurrentPage to Children[1] and swaps the views. The index is recorded in both cases.
        /// </summary>
        void ShowPage(int position)
        {
            if (position != _lastSelectedTabIndex)
            {
                 Element.CurrentPage = Element.Children[position];
                 if (Element.CurrentPage != null)
                 {
                     LoadPageContent(Element.CurrentPage);
                 }
            }

            _lastSelectedTabIndex = position;
        }

        /// <summary>
        /// The old page is hidden before _currentPage is replaced, because UnloadCurrentPage acts
        /// on whatever _currentPage holds.
        /// </summary>
        void LoadPageContent(Page page)
		{
			UnloadCurrentPage();

			_currentPage = page;
			LoadCurrentPage();

            
            Element.CurrentPage = _currentPage;
            
		}

		/// <summary>
		/// On a page's first visit its renderer is created and its view added; on later visits the
		/// renderer is reused and ITabbedPage.OnPageAppearing runs, so that hook does not fire on
		/// the first visit.
		/// </summary>
		void LoadCurrentPage()
		{           
            var renderer = Platform.GetRenderer(_currentPage);
			if (renderer == null)
			{
				renderer = Platform.CreateRenderer(_currentPage);
				Platform.SetRenderer(_currentPage, renderer);
				AddView(renderer.ViewGroup);
			}
			else
            if (_currentPage is Sellatix.Pages.ITabbedPage tabbedpage)
			    tabbedpage.OnPageAppearing();

			renderer.ViewGroup.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// The view is made Invisible rather than removed, so the page keeps its native state for
		/// its next visit; ITabbedPage pages are told they are disappearing first.
		/// </summary>
		void UnloadCurrentPage()
		{
			if (_currentPage != null)
			{
                if (_currentPage is Sellatix.Pages.ITabbedPage tabbedPage)
                    tabbedPage.OnPageDisappearing();
                var renderer = Platform.GetRenderer(_currentPage);
				if (renderer != null)
					renderer.ViewGroup.Visibility = ViewStates.Invisible;
			}
		}
	}
}
