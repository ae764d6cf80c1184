/*
 * Fills two containers on the page, Schedine with coupons and Premi with standing prizes, each
 * time the page appears or is shown as a tab. Each loader shows its spinner, keeps only the
 * container's first child, fetches data from App.Server, adds a StackLayout of preview views and
 * hides the spinner in finally. Coupons come from App.DataCache when possible, while prizes are
 * requested anew on every load. Tapping a coupon preview navigates to a page for that coupon.
 */
using Sellatix.Mvvm;
using System;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using Sellatix.Mvvm.Controls;
using Sellatix.Communication.Services.Standings;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Communication.Services;

namespace Sellatix.Pages
{
    public partial class DashboardMainViewVertical : BasePage, ITabbedPage
    {
        public DashboardMainViewVertical()
        {
            InitializeComponent();
        }

        // Shown as a dashboard tab, the page loads its sections as it does when it appears.
        void ITabbedPage.OnPageAppearing()
        {
            OnAppearing();
        }

        void ITabbedPage.OnPageDisappearing()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both loaders are async void and not awaited, so the two loads run interleaved, each
            // with its own spinner.
            LoadSchedine();
            LoadPremi();
        }

        private async void LoadSchedine()
        {
            try
            {
                LoaderSchedine.IsRunning = true;
                LoaderSchedine.IsVisible = true;

                // Drops everything after the first child so that repeated appearances don't pile
                // up lists; with 3 children, index 1 is removed twice, leaving one.
                while (Schedine.Children.Count > 1)
                {
                    Schedine.Children.RemoveAt(1);
                }

                //Prende le schedine
                var response = (App.DataCache.Coupons == null || App.DataCache.Coupons.Error.Code != 0 ? (App.DataCache.Coupons = await App.Server.Execute<CouponsResponse>(new CouponsRequest(App.Server.Session.UserId, App.Server.Session.Token))) : App.DataCache.Coupons);
                // The response above is the cached one unless the cache is null or holds a nonzero
                // error code, in which case a fresh request replaces it; a nonzero code here
                // throws and skips building the list.
                if (response.Error.Code != 0)
                    throw new Exception(response.Error.Message);

                StackLayout layout = new StackLayout();

                foreach (var coupon in response.DataResponse)
                {
                    var preview = new PreviewFantaschedina
                    {
                        BindingContext = new PreviewSchedinaViewModel() { Coupon = coupon },
                    };
                    // Each handler captures its own loop coupon and hands it to the new page's
                    // view model through the creation callback.
                    preview.GestureRecognizers.Add(new TapGestureRecognizer((view) =>
                    {
                        App.ChangePage(XLabs.Forms.Mvvm.ViewFactory.CreatePage(typeof(PageSchedinaViewModel), (viewModel, page) =>
                        {
                            var vm = viewModel as PageSchedinaViewModel;
                            vm.Coupon = coupon;
                        }) as Page);
                    }));

                    layout.Children.Add(preview);
                }

                Schedine.Children.Add(layout);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs whether the request succeeded or threw, so the spinner never stays visible.
                LoaderSchedine.IsRunning = false;
                LoaderSchedine.IsVisible = false;
            }
        }

        /// <summary>
        /// Carica i premi delle classifiche
        /// </summary>
        private async void LoadPremi()
        {
            try
            {
                LoaderPremi.IsRunning = true;
                LoaderPremi.IsVisible = true;

                while (Premi.Children.Count > 1)
                {
                    Premi.Children.RemoveAt(1);
                }

                var ListResponse = await App.Server.Execute<GetListResponse>(new GetListRequest(App.Server.Session.UserId, App.Server.Session.Token));

                //Scorre tutte le classifiche
                foreach (var standing in ListResponse.DataResponse)
                {
                    // One request per standing, awaited in turn, so N standings mean N sequential
                    // calls after the list request.
                    var prizeResponse = await App.Server.Execute<GetPrizesResponse>(new GetPrizesRequest(App.Server.Session.UserId, App.Server.Session.Token, standing.Id));

                    // Standings without prizes add nothing, not even their name label.
                    if (prizeResponse.DataResponse.Length > 0)
                    {
                        StackLayout layout = new StackLayout();

                        layout.Children.Add(new Label { Text = standing.Name, HorizontalOptions = LayoutOptions.Center });

                        foreach (var prize in prizeResponse.DataResponse)
                        {
                            var preview = new PreviewPremio
                            {
                                BindingContext = new PreviewPremioViewModel() { Prize = prize },
                            };

                            layout.Children.Add(preview);
                        }

                        Premi.Children.Add(layout);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                LoaderPremi.IsRunning = false;
                LoaderPremi.IsVisible = false;
                // If only the first child remains, because no standing had prizes or the load
                // failed before adding any, a placeholder label is shown.
                if (Premi.Children.Count <= 1)
                    Premi.Children.Add(new Label { Text = "Non ci sono premi attualmente" });
            }
        }
    }
}
