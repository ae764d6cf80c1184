/*
 * Builds the rankings page's layout in code as a two-row grid. The header row holds two half-width
 * tabs and a row of period buttons. The body row stacks a list and a web view whose visibility is
 * bound to opposite values of IsGoldenGoal. Colours, visibility and commands all come from
 * bindings, so buttons only pass string parameters to the view model's ChangePage and
 * ChangeSelection commands. The constructor builds the tree before assigning that view model.
 */
using System;
using Sellatix.Mvvm;
using Sellatix.Settings;
using Sellatix.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages
{
    public partial class PageClassificheCompleta : BasePage
    {
        public PageClassificheCompleta()
        {
            Title = "Classifiche";
            Icon = "tab2.png";

            InitializeComponent();

            BindingContext = new PageClassificaCompletaViewModel();
        }

        private void InitializeComponent()
        {
            BackgroundColor = Config.BlueColor;
            SetBinding(TitleProperty, new Binding("Title"));
            Icon = "tab2.png";

            var grid = new Grid { BackgroundColor = Config.BlueDarkColor };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var headerLayout = new StackLayout();
            Grid.SetRow(headerLayout, 0);

            var tabsLayout = new CustomAbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tabsLayout.Children.Add(CreateTab("SELLATIX", 0, "SellatixTabColor", "IsSellatix", "0"));
            tabsLayout.Children.Add(CreateTab("FANTABETTING", 1, "FantabettingTabColor", "IsFantabetting", "1"));
            headerLayout.Children.Add(tabsLayout);

            var selectionFrame = new Frame
            {
                Padding = new Thickness(2),
                BackgroundColor = Color.Transparent,
                OutlineColor = Color.Transparent,
                HasShadow = false
            };
            AbsoluteLayout.SetLayoutFlags(selectionFrame, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(selectionFrame, new Rectangle(0, 0, 0.5, 40));

            var selectionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            selectionLayout.Children.Add(CreateSelectionButton("MENSILE", "Selector1", "1"));
            selectionLayout.Children.Add(CreateSelectionButton("ANNUALE", "Selector0", "0"));

            var goldenGoalButton = CreateSelectionButton("GOLDEN GOAL", "Selector2", "2");
            goldenGoalButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSellatix"));
            selectionLayout.Children.Add(goldenGoalButton);

            selectionFrame.Content = selectionLayout;
            headerLayout.Children.Add(selectionFrame);
            grid.Children.Add(headerLayout);

            MainList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Config.BlueColor
            };
            Grid.SetRow(MainList, 1);
            MainList.SetBinding(ListView.ItemsSourceProperty, new Binding("Items"));
            MainList.SetBinding(ListView.HeaderProperty, new Binding("."));
            MainList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGoldenGoal", converter: (IValueConverter)FindResource("NegateBool")));
            MainList.ItemSelected += MainList_ItemSelected;
            MainList.ItemAppearing += OnItemAppearing;

            MainList.HeaderTemplate = new DataTemplate(new HeaderTemplateLoader().LoadDataTemplate);
            MainList.ItemTemplate = new DataTemplate(new ItemTemplateLoader().LoadDataTemplate);

            grid.Children.Add(MainList);

            webview = new WebView
            {
                Opacity = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(webview, 1);
            webview.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGoldenGoal"));
            webview.SetBinding(WebView.SourceProperty, new Binding("SourceGoldenGoal"));
            webview.Navigated += webview_Navigated;
            grid.Children.Add(webview);

            Content = grid;
        }

        private StackLayout CreateTab(string text, double x, string colorPath, string visiblePath, string parameter)
        {
            var tab = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutFlags(tab, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            // With proportional position and width 0.5, x of 0 places the tab at the left edge and
            // 1 at the right, each 40 units high.
            AbsoluteLayout.SetLayoutBounds(tab, new Rectangle(x, 0, 0.5, 40));

            var button = new Button
            {
                BorderWidth = 0,
                Text = text,
                FontSize = (OnPlatform<double>)FindResource("14"),
                BackgroundColor = Color.Transparent,
                CommandParameter = parameter
            };
            button.SetBinding(Button.TextColorProperty, new Binding(colorPath));
            button.SetBinding(Button.CommandProperty, new Binding("ChangePage"));
            tab.Children.Add(button);

            // The negative top margin pulls the underline 10 units up under the button text.
            var line = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, -10, 0, 0)
            };
            // Only the tab whose flag is true shows its underline.
            line.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
            line.SetBinding(BoxView.ColorProperty, new Binding(colorPath));
            tab.Children.Add(line);

            return tab;
        }

        private Button CreateSelectionButton(string text, string colorPath, string parameter)
        {
            var button = new Button
            {
                BackgroundColor = Color.Transparent,
                BorderRadius = 0,
                BorderWidth = 0,
                FontSize = (OnPlatform<double>)FindResource("14"),
                Text = text,
                CommandParameter = parameter
            };
            // Each button's colour has its own binding path, so the view model can highlight the
            // chosen period.
            button.SetBinding(Button.TextColorProperty, new Binding(colorPath));
            button.SetBinding(Button.CommandProperty, new Binding("ChangeSelection"));
            return button;
        }

        /// <summary>
        /// Page resources win; otherwise the application dictionary's indexer is used and throws if
        /// the key is absent.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
