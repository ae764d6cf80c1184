/*
 * Runs a master-detail shell whose detail is a navigation stack rooted at a tabbed dashboard.
 * Requested pages become a dashboard tab when the dashboard is on screen, or else are pushed after
 * resetting the stack to its root. Each shown page joins a history list that the back button
 * unwinds, using a flag that records which path the latest change took.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using Sellatix.Views.Navigation;

namespace Sellatix.Pages
{
    public partial class MasterPage : MasterDetailPage
    {
        /// <summary>
        /// Pages shown so far, newest last; back returns to the second-to-last entry.
        /// </summary>
        List<Page> prevPage;
        /// <summary>
        /// Set by each page change; tells back handling whether to switch tabs or pop.
        /// </summary>
        bool isTabbed;
        public MasterPage()
        {
            InitializeComponent();

            Detail = new NavigationPage(new TabbedDashboard());
            NavigationPage.SetHasNavigationBar(this, false);

            MessagingCenter.Subscribe<Page, Page>(this, "RequestChangePage", RequestChangePage, this);
            MessagingCenter.Subscribe<Application>(this, "ToggleNav", app =>{
                IsPresented = !IsPresented;
            });

			MessagingCenter.Subscribe<Application>(this, "BackButton", app => { OnBackButtonPressed(); });

            prevPage = new List<Page>();
        }

        private async void RequestChangePage(Page Sender, Page NewPage)
        {
            IsPresented = false;
            isTabbed = false;
            if ((Detail as NavigationPage).CurrentPage is TabbedDashboard) {
                ((Detail as NavigationPage).CurrentPage as TabbedDashboard).SetPage(NewPage as ContentPage);
                isTabbed = true;
            } else {
                // Popping to root first keeps at most one page above the dashboard.
                await (Detail as NavigationPage).PopToRootAsync(false);
                await (Detail as NavigationPage).PushAsync(NewPage);
            }
            prevPage.Add(NewPage);
        }

        protected override bool OnBackButtonPressed()
        {
            // With fewer than two entries there is nothing earlier, but back is still consumed.
            if (prevPage.Count > 1)
            {
                if (isTabbed)
                {
                    ((Detail as NavigationPage).CurrentPage as TabbedDashboard).SetPage(prevPage[prevPage.Count - 2] as ContentPage);
                }
                else
                {
                    // The page on screen was pushed over the dashboard: popping it goes back.
                    (Detail as NavigationPage).PopAsync();
                }
                prevPage.RemoveAt(prevPage.Count() - 1);
            }
            return true;
        }
    }
}
