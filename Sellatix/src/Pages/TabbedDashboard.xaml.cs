namespace Sellatix.Pages
{
    using Sellatix.Mvvm;
    using Sellatix.Settings;
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using Xamarin.Forms;
    using XLabs.Forms.Mvvm;

    /// <summary>
    /// Tabbed dashboard.
    /// </summary>
    public partial class TabbedDashboard : BasePage
    {
        /// <summary>
        /// The selected tab.
        /// </summary>
        private int selectedTab = -1;

        /// <summary>
        /// The ontapclick.
        /// </summary>
        private ICommand _ontapclick;

        /// <summary>
        /// The ontogglenav.
        /// </summary>
        private ICommand _ontoggleNav;

        /// <summary>
        /// The searchmember.
        /// </summary>
        private ICommand _searchMember;

        /// <summary>
        /// The togglenav.
        /// </summary>
        private ICommand _toggleNav;

        /// <summary>
        /// The pages.
        /// </summary>
        private ContentPage[] Pages;

        /// <summary>
        /// The last page.
        /// </summary>
        private ContentPage LastPage;

        /// <summary>
        /// The title.
        /// </summary>
        private string _title;

        /// <summary>
        /// The isworking.
        /// </summary>
        private bool _isworking;

        /// <summary>
        /// Initializes a new instance of the <see cref="Sellatix.Pages.TabbedDashboard"/> class.
        /// </summary>
        public TabbedDashboard()
        {
            InitializeComponent();

            // The XAML binds to this page's own commands and properties, not to a view model.
            BindingContext = this;

            Pages = new ContentPage[] {
                ViewFactory.CreatePage (typeof(PageClassificaCompletaViewModel)) as ContentPage,
                ViewFactory.CreatePage (typeof(PageWebviewViewModel)) as ContentPage,
                ViewFactory.CreatePage (typeof(PageUserProfileViewModel)) as ContentPage,
                ViewFactory.CreatePage (typeof(PageListaSchedineFantabettingViewModel)) as ContentPage,
                ViewFactory.CreatePage (typeof(PageListaSchedineSellatixViewModel)) as ContentPage

            };

            // All page contents are added up front and hidden. After that, SetPage only toggles
            // their visibility.
            foreach (var p in Pages)            
                AddPage(p);

            // The dashboard opens on the web view at the Home address. selectedTab stays -1, so no
            // tab is highlighted until the first tap.
            Config.UrlAppo = Config.WebUrl.Home;
            SetPage(Pages[1]);
        }

        /// <summary>
        /// Gets the on tap click.
        /// </summary>
        /// <value>The on tap click.</value>
        public ICommand OnTapClick
        {
            get
            {
                // The command is created on first access and cached, so every tab shares one
                // instance.
                return _ontapclick ?? (_ontapclick = new Command(p =>
                    {
                        // The parameter is "tab" or "tab-url": the first part is the 1-based tab
                        // number and the optional second part is cast to Config.WebUrl. For
                        // example "2-3" selects tab 2 and sets UrlAppo to WebUrl value 3. A
                        // parameter that is not numeric throws here.
                        var par = p.ToString().Split('-');
                        // The old tab is kept so that only its colour and the new tab's colour are
                        // refreshed below.
                        var oldTab = selectedTab;
                        // selectedTab must change before the property notifications, because
                        // GetTabIcon reads it when the bindings re-query.
                        selectedTab = int.Parse(par[0]);

                        // UrlAppo must be set before SetPage, so the web view page already sees
                        // the new address when its appearing hook runs.
                        if (par.Length > 1)
                            Config.UrlAppo = (Config.WebUrl)(Convert.ToInt16(par[1]));
                                                
                        // Tab numbers are 1-based and Pages is 0-based, so tab 2 shows Pages[1],
                        // the web view. Any number outside 1 to 5 throws IndexOutOfRange.
                        SetPage(Pages[int.Parse(par[0]) - 1]);

                        // Only the tabs that changed state raise TabNIcon. Pressing the selected
                        // tab again raises its icon once.
                        for (int i = 1; i <= 6; i++)
                        {
                            if (i == oldTab || i == selectedTab)
                                OnPropertyChanged(String.Format("Tab{0}Icon", i));
                        }

                        DependencyService.Get<SimpleAudioForms.IAudio>()?.PlayNavSound();
                    }));
            }
        }

        /// <summary>
        /// Gets the on toggle nav.
        /// </summary>
        /// <value>The on toggle nav.</value>
        public ICommand OnToggleNav
        {
            get
            {
                return _ontoggleNav ?? (_ontoggleNav = new Command(() =>
                    {
                        MessagingCenter.Send(Application.Current, "ToggleNav");
                        // -1 matches no tab, so every tab falls back to the normal colour while
                        // the navigation is open.
                        selectedTab = -1;

                        // Every tab icon is raised here, because the previously selected tab is
                        // not tracked.
                        for (int i = 1; i <= 6; i++)
                        {
                            OnPropertyChanged(String.Format("Tab{0}Icon", i));
                        }

                    }));
            }
        }

        /// <summary>
        /// Gets the search member.
        /// </summary>
        /// <value>The search member.</value>
        public ICommand SearchMember
        {
            get
            {
                return _searchMember ?? (_searchMember = new Command(() =>
                    {
                        var pageRicercaMembro = ViewFactory.CreatePage(typeof(PageRicercaMembroViewModel)) as Page;

                        App.ChangePage(pageRicercaMembro);
                    }));
            }
        }

        /// <summary>
        /// Gets the toggle navigation.
        /// </summary>
        /// <value>The toggle navigation.</value>
        public ICommand ToggleNavigation
        {
            get
            {
                return _toggleNav ?? (_toggleNav = new Command(() =>
                    {
                        // On iOS the same button sends "BackButton" and on other platforms it
                        // sends "ToggleNav".
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            MessagingCenter.Send(Application.Current, "BackButton");
                        }
                        else
                        {
                            MessagingCenter.Send(Application.Current, "ToggleNav");
                        }
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            set
            {
                _title = value;
            }
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Sellatix.Pages.TabbedDashboard"/> is working.
        /// </summary>
        /// <value><c>true</c> if is working; otherwise, <c>false</c>.</value>
        public bool IsWorking
        {
            set
            {
                _isworking = value;
                // This raises the change so the ActivityIndicator's IsRunning and IsVisible
                // bindings update.
                OnPropertyChanged("IsWorking");
            }
            get
            {
                return _isworking;
            }
        }

        /// <summary>
        /// Gets the tab1 icon.
        /// </summary>
        /// <value>The tab1 icon.</value>
        public Color Tab1Icon
        {
            get
            {
                return GetTabIcon(1);
            }
        }

        /// <summary>
        /// Gets the tab2 icon.
        /// </summary>
        /// <value>The tab2 icon.</value>
        public Color Tab2Icon
        {
            get
            {
                return GetTabIcon(2);
            }
        }

        /// <summary>
        /// Gets the tab3 icon.
        /// </summary>
        /// <value>The tab3 icon.</value>
        public Color Tab3Icon
        {
            get
            {
                return GetTabIcon(3);
            }
        }

        /// <summary>
        /// Gets the tab4 icon.
        /// </summary>
        /// <value>The tab4 icon.</value>
        public Color Tab4Icon
        {
            get
            {
                return GetTabIcon(4);
            }
        }

        /// <summary>
        /// Gets the tab5 icon.
        /// </summary>
        /// <value>The tab5 icon.</value>
        public Color Tab5Icon
        {
            get
            {
                return GetTabIcon(5);
            }
        }

        /// <summary>
        /// Gets the tab6 icon.
        /// </summary>
        /// <value>The tab6 icon.</value>
        public Color Tab6Icon
        {
            get
            {
                return GetTabIcon(6);
            }
        }

        /// <summary>
        /// Gets the color of the tab icon.
        /// </summary>
        /// <returns>The tab icon color.</returns>
        /// <param name="index">Index.</param>
        private Color GetTabIcon(int index)
        {
            // The selected tab gets the dark blue background and all others get the toolbar blue.
            if (selectedTab == index)
                return Config.BlueDarkColor;
            else
                return Config.BlueColor;
        }

        private void AddPage(Page p)
        {
            var pageContent = ((ContentPage)p).Content;
            // The content is moved out of its page into this container, so it would lose the
            // page's binding context unless it is copied here.
            pageContent.BindingContext = p.BindingContext;
            // Proportional bounds 0,0,1,1 with all flags make each content fill PageContainer. The
            // pages sit stacked on one another and only one of them is visible.
            pageContent.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            pageContent.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            pageContent.IsVisible = false;
            PageContainer.Children.Add(pageContent);
        }

        public void SetPage(ContentPage p)
        {
            // The previous page is told it is disappearing and is hidden before the new one is
            // shown.
            if (LastPage != null)
            {
                // A page that implements ITabbedPage handles its own hooks. The view model hooks
                // are used only otherwise.
                if (LastPage is ITabbedPage)
                    (LastPage as ITabbedPage).OnPageDisappearing();
                else if (LastPage.BindingContext != null && LastPage.BindingContext is PageViewModel)
                    (LastPage.BindingContext as PageViewModel).OnViewDisappearing();

                LastPage.Content.IsVisible = false;
            }

            LastPage = p;

            // This covers a page that was not in Pages, whose content is added on first use.
            if (!PageContainer.Children.Contains(p.Content))
            {
                AddPage(p);
            }

            LastPage.Content.IsVisible = true;

            if (LastPage is ITabbedPage)
                (LastPage as ITabbedPage).OnPageAppearing();
            else if (LastPage.BindingContext != null && LastPage.BindingContext is PageViewModel)
                (LastPage.BindingContext as PageViewModel).OnViewAppearing();

            // The Title setter raises no change notification, so the label is set directly.
            Title = LastPage.Title;
            lblTitle.Text = Title;
            // The busy state is cleared on every switch. It is then driven only by IsBusy changes
            // raised after this point.
            IsWorking = false;

            (LastPage.BindingContext as PageViewModel).PropertyChanged -= TabbedDashboard_PropertyChanged;
            (LastPage.BindingContext as PageViewModel).PropertyChanged += TabbedDashboard_PropertyChanged;
        }

        private void TabbedDashboard_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // View models may raise changes off the UI thread, and labels and the indicator must
            // be updated on the main thread.
            Device.BeginInvokeOnMainThread(delegate
                {
                    if (e.PropertyName == "Title")
                    {
                        // The values are read from LastPage, not from the sender, so the display
                        // always reflects the page currently shown.
                        lblTitle.Text = LastPage.Title;
                    }
                    if (e.PropertyName == "IsBusy")
                    {
                        IsWorking = (LastPage.BindingContext as PageViewModel).IsBusy;
                    }
                });
        }
    }
}
