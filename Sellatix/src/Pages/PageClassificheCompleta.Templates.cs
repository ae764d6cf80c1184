using Sellatix.Settings;
using Sellatix.Views.Controls;
using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageClassificheCompleta : BasePage
    {
        /// <summary>
        /// Both are assigned in InitializeComponent.
        /// </summary>
        ListView MainList;
        WebView webview;

        /// <summary>
        /// Builds the list header: the player's position and the column titles, with the trophy
        /// strip shown only for the Sellatix standings. It binds to the view model (the list's
        /// Header is bound to ".").
        /// </summary>
        class HeaderTemplateLoader
        {
            /// <summary>
            /// Called by the DataTemplate each time a header is needed, so every call builds new
            /// controls.
            /// </summary>
            public object LoadDataTemplate()
            {
                var header = new CustomStackLayout { BackgroundColor = Config.BlueDarkColor, HorizontalOptions = LayoutOptions.FillAndExpand };

                var positionLayout = new CustomAbsoluteLayout { BackgroundColor = Config.BlueColor, HeightRequest = 30 };
                var position = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.White };
                // A MyPosition of 3 shows "SEI IN 3° POSIZIONE".
                position.SetBinding(Label.TextProperty, new Binding("MyPosition", stringFormat: "SEI IN {0}° POSIZIONE"));
                AbsoluteLayout.SetLayoutFlags(position, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                // With proportional position and width 0.5, x is scaled over the remaining half,
                // so the label starts 0.1 × 0.5 = 5% from the left. y = 1 pins it to the bottom.
                AbsoluteLayout.SetLayoutBounds(position, new Rectangle(0.1, 1, 0.5, 30));
                positionLayout.Children.Add(position);
                header.Children.Add(positionLayout);

                var titles = new CustomAbsoluteLayout();
                var player = new Label { Text = "Giocatore", TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
                AbsoluteLayout.SetLayoutFlags(player, AbsoluteLayoutFlags.None);
                // With no flags, all four bounds are absolute units: 8 from the left and 128 wide.
                AbsoluteLayout.SetLayoutBounds(player, new Rectangle(8, 0.5, 128, 40));
                titles.Children.Add(player);

                var trophies = new CustomAbsoluteLayout { BackgroundColor = Config.BlueDarkColor };
                // The trophy strip is shown only for the Sellatix standings.
                trophies.SetBinding(VisualElement.IsVisibleProperty, "IsSellatix");
                AbsoluteLayout.SetLayoutFlags(trophies, AbsoluteLayoutFlags.PositionProportional);
                // x = 1 pins the 174-wide strip to the right edge.
                AbsoluteLayout.SetLayoutBounds(trophies, new Rectangle(1, 0, 174, 40));
                var images = new[] { "scudetto.png", "trofeo.png", "medaglia.png", "moneta.png" };
                for (int i = 0; i < images.Length; i++)
                {
                    var image = new AdvanceImage { ImageUrl = images[i] };
                    AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
                    // x is scaled over 174 − 24 = 150 spare units, so the images start at 0, 30,
                    // 60 and 90.
                    AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.2 * i, 0, 24, 40));
                    trophies.Children.Add(image);
                }
                var prize = new Label { Text = "Premio", TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };
                AbsoluteLayout.SetLayoutFlags(prize, AbsoluteLayoutFlags.PositionProportional);
                // x = 1 puts the 50-wide label at the strip's right edge, from 124 to 174.
                AbsoluteLayout.SetLayoutBounds(prize, new Rectangle(1, 1, 50, 40));
                trophies.Children.Add(prize);
                titles.Children.Add(trophies);
                header.Children.Add(titles);

                return header;
            }
        }

        /// <summary>
        /// Builds one standings row with CreateClassificaCell.
        /// </summary>
        class ItemTemplateLoader
        {
            public object LoadDataTemplate()
            {
                return CreateClassificaCell();
            }
        }
    }
}
