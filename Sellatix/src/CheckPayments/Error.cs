/*
 * Full-screen page that fills itself with the image named by a remote app entry, shown over a
 * fixed dark blue background.
 */
using Sellatix;
using Xamarin.Forms;

namespace CheckPayments
{
    public class Error: ContentPage
    {
        public Error(HttpCall.App app)
        {
            Image img1 = new Image()
            {
                
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = app.image
            };

            BackgroundColor = Color.FromHex("#364b71");
            Content = img1;
        }
    }
}
