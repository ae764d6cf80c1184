using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Widget;
using BottomNavigationBar;
using Sellatix.Droid;
using Sellatix.Mvvm;
using Sellatix.Pages;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using XLabs.Forms.Mvvm;

namespace Sellatix.Tests
{
    public class AndroidHostTests
    {
        /// <summary>
        /// Depth-first, with each element ahead of its logical children. The label-face assertion
        /// below relies on this order.
        /// </summary>
        static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));

        /// <summary>
        /// Only for elements drawn by an ImageRenderer. Any other renderer throws
        /// InvalidCastException.
        /// </summary>
        static ImageView Drawn(VisualElement e) => ((ImageRenderer)Platform.GetRenderer(e)).Control;

        [Fact]
        public void StartShowsTheLoginPageWithTheAppsEntryAndLabelRenderers()
        {
            AppHost.Start();
            // With no saved account, the restart has to show the login page.
            App.AccountManager.Delete("Sellatix");
            // Only output printed after this point is checked, so earlier tests' lines can't
            // match.
            var before = AppHost.Output.Length;

            AppHost.Restart();

            var page = Assert.IsType<SketchLoginPage>(Application.Current.MainPage);
            Assert.Contains("[PAGINA] SketchLoginPage", AppHost.Output.Substring(before));
            var images = All(page).OfType<AdvanceImage>().ToList();
            Assert.All(images, i => Assert.Equal("AdvanceImageRenderer", Platform.GetRenderer(i).GetType().Name));
            Assert.Equal(new[] { "fantacover2", "logo_bianco", "minori" }, images.Where(i => i.ImageUrl != null).Select(i => Drawn(i).Drawable.Source));

            var entries = All(page).OfType<EntryWithImage>().Select(e => ((EntryRenderer)Platform.GetRenderer(e)).Control.GetCompoundDrawables());
            Assert.Equal(new[] { "username", "password" }, entries.Select(d => d[0].Source));
            // Only the left drawable is set; top, right and bottom stay null.
            Assert.All(entries, d => Assert.Equal(new Android.Graphics.Drawables.Drawable[3], d.Skip(1)));

            // The page's one label is bold; labels added to the page shown get their renderers too.
            var stack = page.FindByName<StackLayout>("StkLogin");
            foreach (var attributes in new[] { FontAttributes.None, FontAttributes.Italic, FontAttributes.Bold | FontAttributes.Italic })
                stack.Children.Add(new Label { Text = "x", FontAttributes = attributes });
            var faces = All(page).OfType<Label>().Select(l => Assert.IsType<Sellatix.Droid.Views.CustomLabelRenderer>(Platform.GetRenderer(l)).Control.Typeface.AssetPath);
            // The first face is the page's own bold label. Italic and Bold|Italic both map to the
            // same italic face.
            Assert.Equal(new[] { "marine-bold.ttf", "marine.ttf", "marine-regular-italic.ttf", "marine-regular-italic.ttf" }, faces);

            // An entry with no icon file, or one the app doesn't have, shows no icon.
            foreach (var file in new[] { null, "nessuna.png" })
            {
                var entry = new CustomEntry { ImageFilename = file };
                stack.Children.Add(entry);
                Assert.Null(((EntryRenderer)Platform.GetRenderer(entry)).Control.GetCompoundDrawables()[0]);
            }
            // The stack measures again for other constraints: a long text takes more lines.
            stack.Children.Add(new Label { Text = new string('x', 60) });
            Assert.NotEqual(stack.Measure(400, double.PositiveInfinity), stack.Measure(100, double.PositiveInfinity));
        }

        [Fact]
        public void AdvanceImageTapRunsItsCommandAndShowsADrawableOrAWebImage()
        {
            Shell.Login();
            var tab = All(Shell.Dashboard).OfType<AdvanceImage>().Single(i => "4".Equals(i.CommandParameter));
            Assert.Equal("tab4", Drawn(tab).Drawable.Source);

            // PerformClick returns true only if a click listener was attached and ran.
            Assert.True(Platform.GetRenderer(tab).View.PerformClick());
            Assert.IsType<PageListaSchedineFantabettingViewModel>(Shell.Shown.BindingContext);

            // The menu's photo: the user's avatar from the server, in the page's image and the native header.
            var photo = All(Shell.Master.Master).OfType<AdvanceImage>().Single(i => i.ImagePlaceholder == "nouser.png");
            var header = Platform.GetRenderer(Shell.Master.Master).View.FindViewById<ImageView>(Resource.Id.userImage);
            var avatar = "https://game.example/img/avatars/1.png";
            // The avatar arrives from the server asynchronously, so both views are polled.
            Assert.True(AppHost.WaitFor(() => Drawn(photo).Drawable?.Source == avatar && header.Drawable?.Source == avatar));
            photo.ImageUrl = "https://game.example/img/avatars/2.png";
            // A new URL shows the placeholder at once, until the new image has loaded.
            Assert.Equal("nouser", Drawn(photo).Drawable.Source);
            Assert.True(AppHost.WaitFor(() => Drawn(photo).Drawable.Source == photo.ImageUrl));

            // A picture in a list row: a coupon's image, loaded through its renderer.
            Shell.Dashboard.OnTapClick.Execute("5");
            var rows = ((ITemplatedItemsView<Cell>)Shell.Find<Xamarin.Forms.ListView>(Shell.Shown.Content)).TemplatedItems;
            Assert.True(AppHost.WaitFor(() => rows.Count > 0));
            var coupon = All(((ViewCell)rows[0]).View).OfType<AdvanceImage>().First();
            Assert.StartsWith("https://game.example/img/coupons/", coupon.ImageUrl);
            // The row's renderer comes once the list has followed the rows added off the main thread.
            Assert.True(AppHost.WaitFor(() => Platform.GetRenderer(coupon) != null && Drawn(coupon).Drawable?.Source == coupon.ImageUrl));
        }

        /// <summary>
        /// The counters change through Interlocked and are read inside WaitFor, because the
        /// callbacks can come from a thread other than the test's.
        /// </summary>
        class Probe : ViewModel
        {
            public int Appeared, Disappeared;
            public override void OnViewAppearing() => Interlocked.Increment(ref Appeared);
            public override void OnViewDisappearing() => Interlocked.Increment(ref Disappeared);
        }

        [Fact]
        public void NativeTabPageShowsATabPerChildAndAClickShowsThatChild()
        {
            AppHost.Start();
            var vms = new[] { new Probe(), new Probe() };
            var pages = new[] { new BasePage { Title = "Uno", IconImageSource = "tab1.png", BindingContext = vms[0], Content = new StackLayout() },
                new BasePage { Title = "Due", IconImageSource = "tab2.png", BindingContext = vms[1], Content = new StackLayout() } };
            var tabs = new NativeTabPage { Children = { pages[0], pages[1] } };

            Application.Current.MainPage = tabs;

            // The renderer is created after MainPage is set, not during the assignment.
            Assert.True(AppHost.WaitFor(() => Platform.GetRenderer(tabs) != null));
            var renderer = (Android.Views.ViewGroup)Platform.GetRenderer(tabs).View;
            var bar = Enumerable.Range(0, renderer.ChildCount).Select(renderer.GetChildAt).OfType<BottomBar>().Single();
            var items = Enumerable.Range(0, 2).Select(i => (Android.Views.ViewGroup)bar.ItemContainer.GetChildAt(i)).ToList();
            Assert.Equal(2, bar.ItemContainer.ChildCount);
            // The drawable's Source is the icon name without its ".png" extension.
            Assert.Equal(new[] { "tab1", "tab2" }, items.Select(t => ((ImageView)t.GetChildAt(0)).Drawable.Source));
            Assert.Equal(new[] { "Uno", "Due" }, items.Select(t => ((TextView)t.GetChildAt(1)).Text));
            Assert.Same(pages[0], tabs.CurrentPage);

            // Two clicks, to the second tab and back, so both a first show and a return get
            // counted.
            var before = AppHost.Output.Length;
            items[1].PerformClick();
            items[0].PerformClick();
            Assert.Same(pages[0], tabs.CurrentPage);
            Assert.Contains("[PAGINA] BasePage \"Due\"", AppHost.Output.Substring(before));
            Assert.Equal(Android.Views.ViewStates.Visible, Platform.GetRenderer(pages[0]).View.Visibility);
            Assert.Equal(Android.Views.ViewStates.Invisible, Platform.GetRenderer(pages[1]).View.Visibility);
            // Besides the page's own Appearing/Disappearing (one each per show/hide), the renderer tells the
            // page it leaves, and the page it shows again (not one shown for the first time).
            Assert.True(AppHost.WaitFor(() => vms[0].Appeared == 3 && vms[1].Appeared == 1));
            // First tab: 1 on start plus 2 on its return gives 3 appears; its one leave counts
            // twice. Second tab: its first show counts once, its leave twice.
            Assert.Equal(2, vms[0].Disappeared);
            Assert.Equal(2, vms[1].Disappeared);
        }
    }
}
