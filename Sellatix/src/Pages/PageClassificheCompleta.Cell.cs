/*
 * Builds, in code, the row template for a ranking list: one ViewCell whose absolute layout holds a
 * position label, a circular avatar, a truncated nickname and two right-aligned panels 174 wide,
 * each shown or hidden by its own flag binding (IsSellaTix or IsFantabetting). Every displayed
 * value comes from bindings resolved against the cell's binding context, so one static factory
 * serves every row. CreateTrophyLabel supplies the four count labels of the first panel.
 */
using Xamarin.Forms;
using Sellatix.Mvvm.Controls;
using Sellatix.Views.Controls;
using Sellatix.Settings;

namespace Sellatix.Pages
{
    public partial class PageClassificheCompleta : BasePage
    {
         private static ViewCell CreateClassificaCell()
         {
		     var row = new CustomAbsoluteLayout
		     {
			     VerticalOptions = LayoutOptions.CenterAndExpand,
			     Padding = new Thickness(0, 5, 0, 5)
		     };
		     // Both panels below bind the same RowColor, so their background matches the row
		     // behind them.
		     row.SetBinding(VisualElement.BackgroundColorProperty, "RowColor");

		     var score = new Label
		     {
			     FontAttributes = FontAttributes.Bold,
			     TextColor = Color.White,
			     WidthRequest = 32,
			     FontSize = (OnPlatform<double>)Application.Current.Resources["14"],
			     VerticalOptions = LayoutOptions.Center
		     };
		     // The binding format appends a degree sign to the position, so a Position of 3 shows
		     // as "3°".
		     score.SetBinding(Label.TextProperty, new Binding("Position", stringFormat: "{0}°"));
		     AbsoluteLayout.SetLayoutFlags(score, AbsoluteLayoutFlags.None);
		     // With flags None, every bounds value is in device units: x 8, y 0.5, width 24,
		     // height 40.
		     AbsoluteLayout.SetLayoutBounds(score, new Rectangle(8, 0.5, 24, 40));
		     row.Children.Add(score);

		     var imageContainer = new CustomAbsoluteLayout();
		     AbsoluteLayout.SetLayoutFlags(imageContainer, AbsoluteLayoutFlags.None);
		     AbsoluteLayout.SetLayoutBounds(imageContainer, new Rectangle(38, 0, 40, 40));
		     var image = new AdvanceImage
		     {
			     IsCircle = true,
			     ImagePlaceholder = "nouser.png"
		     };
		     image.SetBinding(AdvanceImage.ImageUrlProperty, "Player.Avatar");
		     AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
		     // With All flags, width and height 1 fill the 40 by 40 container, and y 0.5 of a zero
		     // height difference leaves the image at the top.
		     AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0.5, 1, 1));
		     imageContainer.Children.Add(image);
		     row.Children.Add(imageContainer);

		     var name = new Label
		     {
			     LineBreakMode = LineBreakMode.TailTruncation,
			     TextColor = Color.White,
			     WidthRequest = 120,
			     VerticalOptions = LayoutOptions.Center
		     };
		     name.SetBinding(Label.TextProperty, "Player.NickName");
		     AbsoluteLayout.SetLayoutFlags(name, AbsoluteLayoutFlags.None);
		     AbsoluteLayout.SetLayoutBounds(name, new Rectangle(92, 0.5, 96, 40));
		     row.Children.Add(name);

		     var sellatix = new CustomAbsoluteLayout();
		     sellatix.SetBinding(VisualElement.IsVisibleProperty, "IsSellaTix");
		     sellatix.SetBinding(VisualElement.BackgroundColorProperty, "RowColor");
		     AbsoluteLayout.SetLayoutFlags(sellatix, AbsoluteLayoutFlags.PositionProportional);
		     // Proportional x 1 aligns the panel to the row's right edge: in a 360 wide row it
		     // starts at 360 - 174 = 186.
		     AbsoluteLayout.SetLayoutBounds(sellatix, new Rectangle(1, 0, 174, 40));
		     // Proportional x values of 0, 0.2, 0.4 and 0.6 scale the free width 174 - 24 = 150
		     // and place the labels at 0, 30, 60 and 90.
		     sellatix.Children.Add(CreateTrophyLabel("Scudetti", 0));
		     sellatix.Children.Add(CreateTrophyLabel("Coppe", 0.2));
		     sellatix.Children.Add(CreateTrophyLabel("Medaglie", 0.4));
		     sellatix.Children.Add(CreateTrophyLabel("Stelle", 0.6));
		     var sellatixPrize = new AdvanceImage();
		     sellatixPrize.SetBinding(AdvanceImage.ImageUrlProperty, "PrizeUrl");
		     AbsoluteLayout.SetLayoutFlags(sellatixPrize, AbsoluteLayoutFlags.PositionProportional);
		     // The prize sits at the panel's right edge, 174 - 50 = 124.
		     AbsoluteLayout.SetLayoutBounds(sellatixPrize, new Rectangle(1, 0.5, 50, 40));
		     sellatix.Children.Add(sellatixPrize);
		     row.Children.Add(sellatix);

		     var fantabetting = new CustomAbsoluteLayout();
		     fantabetting.SetBinding(VisualElement.IsVisibleProperty, "IsFantabetting");
		     fantabetting.SetBinding(VisualElement.BackgroundColorProperty, "RowColor");
		     AbsoluteLayout.SetLayoutFlags(fantabetting, AbsoluteLayoutFlags.PositionProportional);
		     AbsoluteLayout.SetLayoutBounds(fantabetting, new Rectangle(1, 0, 174, 40));
		     var points = new Label
		     {
			     FontSize = (OnPlatform<double>)Application.Current.Resources["16"],
			     TextColor = Config.GreenColor,
			     WidthRequest = 24,
			     HorizontalTextAlignment = TextAlignment.Center,
			     VerticalTextAlignment = TextAlignment.Center,
			     VerticalOptions = LayoutOptions.Center
		     };
		     // The "0" custom format rounds the score to an integer, so a Score of 12.6 shows as
		     // "13 FC".
		     points.SetBinding(Label.TextProperty, new Binding("Score", stringFormat: "{0:0} FC"));
		     AbsoluteLayout.SetLayoutFlags(points, AbsoluteLayoutFlags.PositionProportional);
		     AbsoluteLayout.SetLayoutBounds(points, new Rectangle(0, 0, 96, 40));
		     fantabetting.Children.Add(points);
		     var fantabettingPrize = new AdvanceImage();
		     fantabettingPrize.SetBinding(AdvanceImage.ImageUrlProperty, "PrizeUrl");
		     AbsoluteLayout.SetLayoutFlags(fantabettingPrize, AbsoluteLayoutFlags.PositionProportional);
		     AbsoluteLayout.SetLayoutBounds(fantabettingPrize, new Rectangle(1, 0, 50, 40));
		     fantabetting.Children.Add(fantabettingPrize);
		     row.Children.Add(fantabetting);

		     return new ViewCell { View = row };
         }

         /// <summary>
         /// path is a binding path on the row's context, and x is a proportional position inside
         /// the 174 wide trophy panel, with y 0.5 centring the label vertically.
         /// </summary>
         private static Label CreateTrophyLabel(string path, double x)
         {
		     var label = new Label
		     {
			     FontSize = (OnPlatform<double>)Application.Current.Resources["10"],
			     TextColor = Color.White,
			     WidthRequest = 24,
			     HorizontalTextAlignment = TextAlignment.Center,
			     VerticalOptions = LayoutOptions.Center
		     };
		     label.SetBinding(Label.TextProperty, path);
		     AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
		     AbsoluteLayout.SetLayoutBounds(label, new Rectangle(x, 0.5, 24, 40));
		     return label;
         }
    }
}
