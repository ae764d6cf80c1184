/*
 * Shows a tutorial animation in a web view, rebuilding its inline HTML and resizing the view
 * whenever the stack named Stk changes size, with the height taken as half the content width.
 */
using System;

using Xamarin.Forms;
using Sellatix.Mvvm;

namespace Sellatix.Pages
{
    public partial class PageTutorial : BasePage
    {
        public PageTutorial()
        {
            InitializeComponent();
            Content.SizeChanged += Content_SizeChanged;
            Stk.SizeChanged += Stk_SizeChanged;
        }

        private void Stk_SizeChanged(object sender, EventArgs e)
        {
            var h = Content.Height - Stk.Height - 10;
            // With content 400 wide, h is 200, so the image is 185 high (h minus 15) inside a
            // 200-high web view.
            h = Content.Width / 2;
            var w = Content.Width;
            var htmlcode = @"<html><head><style type='text/css'>#bg {width:"+w+"px;height:" + (h - 15) + "px; background-color:#000000;}</style></head><body><img id='bg' src='Animation.gif' /></body></html>";
            webview.Source = new HtmlWebViewSource()
            {
                Html = htmlcode
            };
            // Negative side margins let the web view reach 10 units past each edge of its
            // container.
            webview.Margin = new Thickness(-10, 0, -10, 0);
            webview.HeightRequest = h;
            webview.WidthRequest = w ;
        }

        private void Content_SizeChanged(object sender, EventArgs e)
        {

        }
        protected override void OnAppearing()
        {

            base.OnAppearing();
        }
    }
}
