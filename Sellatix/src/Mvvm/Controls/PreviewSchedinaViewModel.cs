using System;
using System.Globalization;
using System.Windows.Input;
using Sellatix.Communication.Services.Coupons;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm.Controls
{
    /// <summary>
    /// Preview of one coupon: the list row, the dashboard preview and the detail header. Coupon is
    /// set before binding, so the values below are read from it.
    /// </summary>
    public class PreviewSchedinaViewModel : ViewModel
    {
        public CouponsResponse.DataResponseDefinition Coupon { get; set; }

        public string ImageUrl => Coupon.Image;

        /// <summary>
        /// A name such as "A-B" gives title "A" and subtitle "B", as in the slip summary.
        /// </summary>
        public string Title => Coupon.Name.Contains("-") ? Coupon.Name.Split('-')[0] : Coupon.Name;

        public string Subtitle => Coupon.Name.Contains("-") ? Coupon.Name.Split('-')[1] : null;

        /// <summary>
        /// The coupon can be played until PlayableTo; a date that does not parse is shown as sent.
        /// </summary>
        public string ExpireDateString
        {
            get
            {
                DateTime date;
                if (DateTime.TryParse(Coupon.PlayableTo, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return "Scade il " + date.ToString("dd/MM/yyyy HH:mm");
                return "Scade il " + Coupon.PlayableTo;
            }
        }

        /// <summary>
        /// A jackpot coupon is the golden goal.
        /// </summary>
        public bool IsGoldenGoal => Coupon.Jackpot;

        public bool BlinkGoldenGoal => Coupon.Jackpot;

        /// <summary>
        /// The coupon data carries no jackpot amount, so this stays 0 unless a caller sets it.
        /// </summary>
        public double MoneyWin { get; set; }

        private ICommand _goToPageCommand;

        public ICommand GoToPageCommand
        {
            get
            {
                if (_goToPageCommand == null)
                {
                    _goToPageCommand = new Command(() =>
                        {
                            App.ChangePage(ViewFactory.CreatePage(typeof(PageSchedinaViewModel), (viewModel, page) =>
                                {
                                    (viewModel as PageSchedinaViewModel).Coupon = Coupon;
                                }) as Page);
                        });
                }
                return _goToPageCommand;
            }
        }
    }
}
