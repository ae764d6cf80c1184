// Stand-in for the Android platform (Xamarin.Forms.Platform.Android.FormsAppCompatActivity): not a rebuilt Android,
// just enough for Sellatix's Droid code to run. The console is this host's screen: every page that comes into view
// is printed as [PAGINA] <Type> "<Title>".
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AActivity = Android.App.Activity;
using ACanvas = Android.Graphics.Canvas;
using ALooper = Android.OS.Looper;
using MeasureSpec = Android.Views.View.MeasureSpec;
using MeasureSpecMode = Android.Views.MeasureSpecMode;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Shows an application: its MainPage, or the top modal page, and inside it the pages in view (a
    /// FlyoutPage's Detail, and its Flyout while presented; a NavigationPage's or TabbedPage's CurrentPage).
    /// It follows MainPage changes, pushes, pops and modals: pages leaving the view get Disappearing, pages
    /// coming into view get their renderers (created once, reused after), are laid out on the screen, printed,
    /// and get Appearing, as on a phone.
    /// </summary>
    public class FormsAppCompatActivity : AActivity
    {
        static readonly string[] ViewProperties = { "CurrentPage", "Detail", "Flyout", "Master", "IsPresented" };

        Application application;
        List<Page> shown = new List<Page>();
        bool refreshing, refreshAgain;

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.ModalPushed += (sender, e) => Refresh();
            application.ModalPopped += (sender, e) => Refresh();
            Refresh();
            // The system starts the activity right after creating it.
            ALooper.Post(application.SendStart, TimeSpan.Zero);
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Refresh();
        }

        void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ViewProperties.Contains(e.PropertyName))
                Refresh();
        }

        void Refresh()
        {
            if (ALooper.IsInvokeRequired)
            {
                ALooper.Post(Refresh, TimeSpan.Zero);
                return;
            }
            if (refreshing)
            {
                refreshAgain = true;
                return;
            }
            refreshing = true;
            try
            {
                do
                {
                    refreshAgain = false;
                    ShowPagesInView();
                }
                while (refreshAgain);
            }
            finally
            {
                refreshing = false;
            }
        }

        void ShowPagesInView()
        {
            var root = application.NavigationProxy.ModalStack.LastOrDefault() ?? application.MainPage;
            var inView = new List<Page>();
            Collect(root, inView);

            var previous = shown;
            shown = inView;
            foreach (var page in Enumerable.Reverse(previous).Where(p => !inView.Contains(p)))
            {
                page.PropertyChanged -= OnPagePropertyChanged;
                page.SendDisappearing();
            }
            if (root == null)
                return;

            var renderer = Platform.GetRenderer(root);
            if (renderer == null)
            {
                renderer = Platform.CreateRenderer(root);
                Platform.SetRenderer(root, renderer);
            }
            LayOut(root, renderer);

            var appearing = inView.Where(p => !previous.Contains(p)).ToList();
            foreach (var page in appearing)
            {
                page.PropertyChanged += OnPagePropertyChanged;
                Console.WriteLine($"[PAGINA] {page.GetType().Name} \"{page.Title}\"");
            }
            foreach (var page in appearing)
                page.SendAppearing();
        }

        static void Collect(Page page, List<Page> inView)
        {
            if (page == null)
                return;
            inView.Add(page);
            if (page is FlyoutPage flyout)
            {
                if (flyout.IsPresented)
                    Collect(flyout.Flyout, inView);
                Collect(flyout.Detail, inView);
            }
            else if (page is IPageContainer<Page> container)
            {
                Collect(container.CurrentPage, inView);
            }
        }

        /// <summary>Lays the page out on the whole screen, then its native views, and draws them.</summary>
        void LayOut(Page root, IVisualElementRenderer renderer)
        {
            var metrics = Resources.DisplayMetrics;
            root.Layout(new Rectangle(0, 0, metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density));
            renderer.View.Measure(MeasureSpec.MakeMeasureSpec(metrics.WidthPixels, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(metrics.HeightPixels, MeasureSpecMode.Exactly));
            renderer.View.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
            renderer.View.Draw(new ACanvas());
        }
    }
}
