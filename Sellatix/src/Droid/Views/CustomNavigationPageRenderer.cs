/*
 * Renders the NavigationMasterPage on Android as an inflated slide menu: a list with a fixed
 * header showing user details and a footer. The view is built once, on first attachment; if a
 * binding context exists by then, property changes for FC, Nome, ProfilePic and Items are replayed
 * to fill it. Later events with those names update one piece each, reading
 * NavigationMasterPageViewModel from the binding context. Item clicks are passed to the view model
 * with the header's slot removed from the position.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System;
using System.ComponentModel;
using Sellatix.Mvvm.Controls;
using Sellatix.Views.Controls;
using Sellatix.Views.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Sellatix.Droid.Views;
using Android.Content;
using Koush;
using Sellatix.Droid;
using Xamarin.Forms.Xaml;
using View = Android.Views.View;
using ListView = Android.Widget.ListView;

[assembly: ExportRenderer(typeof(NavigationMasterPage), typeof(CustomNavigationPageRenderer))]
namespace Sellatix.Droid.Views
{
    internal class CustomNavigationPageRenderer : PageRenderer
    {
        /// <summary>
        /// Header view inflated in CreateView; holds the user's points, name and picture.
        /// </summary>
        View headerView;
        View footerView;
        ListView listView;
        View view;


        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
                


            // Runs only for the first element; a replacement element keeps the existing view.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            Element.Title = "Sellatix";

            this.CreateView();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            var msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            var msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);
            // The inflated view is measured and laid out exactly to the renderer's bounds on every
            // layout pass, so it fills the whole page.
            this.view.Measure(msw, msh);
            this.view.Layout(0, 0, r - l, b - t);
        }

        void CreateView()
        {

            // Inflated without a parent, so sizing comes from the explicit measure in OnLayout.
            this.view = LayoutInflater.From(Context).Inflate(Resource.Layout.slidemenumaster, null);
            this.listView = view.FindViewById<ListView>(Resource.Id.slidingListView);
            this.listView.ItemClick += ListView_ItemClick;

            this.headerView = LayoutInflater.From(Context).Inflate(Resource.Layout.slidemenuheader, null);
            // The header occupies list position 0 and is not selectable, which shifts every menu
            // item's position by one.
            listView.AddHeaderView(headerView, null, false);

            this.footerView = LayoutInflater.From(Context).Inflate(Resource.Layout.slidemenufooter, null);
            listView.AddFooterView(footerView, null, false);

            AddView(view);

            // Without a binding context at this point, the views stay empty until events with
            // these names arrive.
            if (Element.BindingContext != null)
            {
                this.OnElementPropertyChanged(Element, new PropertyChangedEventArgs("FC"));
                this.OnElementPropertyChanged(Element, new PropertyChangedEventArgs("Nome"));
                this.OnElementPropertyChanged(Element, new PropertyChangedEventArgs("ProfilePic"));
                this.OnElementPropertyChanged(Element, new PropertyChangedEventArgs("Items"));
            }
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var vm = Element.BindingContext as NavigationMasterPageViewModel;
            // Example: the first menu item arrives as position 1 because of the header and maps to
            // Items[0].
            vm.OnItemSelected(this.Element, vm.Items[e.Position - 1]);



        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var vm = Element.BindingContext as NavigationMasterPageViewModel;

            if (e.PropertyName == "FC")
            {
                // Points are shown with an " FC" suffix.
                headerView.FindViewById<TextView>(Resource.Id.userPoints).Text = $"{vm.User.FC} FC";
            }

            if (e.PropertyName == "Nome")
            {
                headerView.FindViewById<TextView>(Resource.Id.userName).Text = $"{vm.User.Nome}";
            }

            if (e.PropertyName == "ProfilePic")
            {
                try
                {
                    // The drawable resource is passed as a fallback for the user's picture; any
                    // exception from the helper is ignored.
                    UrlImageViewHelper.SetUrlDrawable(headerView.FindViewById<ImageView>(Resource.Id.userImage), vm.User.ProfilePic, Resource.Drawable.outline_account_circle_white_48);
                }
                catch (Exception)
                {
                }
            }

            if (e.PropertyName == "Items")
            {
                // A new adapter is built each time, so the list reflects the current Items array.
                listView.Adapter = new MenuAdapter(base.Context, vm.Items);
            }
        }

  

        /// <summary>
        /// Array-backed adapter for the menu rows; each row's id is its position.
        /// </summary>
        private class MenuAdapter : BaseAdapter<NavigationMasterPageViewModel.MenuItem>
        {
           
            private readonly NavigationMasterPageViewModel.MenuItem[] Items;
            private readonly Context Context;

            public MenuAdapter(Context Context, NavigationMasterPageViewModel.MenuItem[] Items)
            {
                this.Items = Items;
                this.Context = Context;
            }


            public override NavigationMasterPageViewModel.MenuItem this[int position]
            {
                get { return Items[position]; }
            }

            public override int Count
            {
                get { return Items.Length; }
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = null;

                if (convertView != null)
                {
                    view = convertView;
                }
                else
                {
                    // Assumes the adapter's Context is an Activity in order to use its layout
                    // inflater; recycled rows skip inflation.
                    view = ((Activity)this.Context).LayoutInflater.Inflate(Resource.Layout.slidemenumasteritems, parent, false);
                }

                var img = view.FindViewById<ImageView>(Resource.Id.userImage);
                // The row's image is resolved by name from the item's Image through
                // ResourceManager.
                img.SetImageDrawable(ResourceManager.GetDrawable(Context.Resources, Items[position].Image));

                view.FindViewById<TextView>(Resource.Id.userName).Text = Items[position].Name;

                return view;
            }
        }
    }
}
