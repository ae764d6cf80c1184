/*
 * Sends the played coupon's purchase request when the page appears. The reply sets either
 * IsInError or Completed, and the page binds these to choose its panel. The keep-playing command
 * goes back to the coupon list.
 */
using System;
using System.Windows.Input;
using Sellatix.Communication.Services.Coupons;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Sends a played coupon. The page shows the working, error or completed panel.
    /// </summary>
    internal class PageGiocaSchedinaSellatixViewModel : PageViewModel
    {
        /// <summary>
        /// This must be set before the page appears, because OnViewAppearing sends it.
        /// </summary>
        public CouponsPurchaseRequest Request { get; set; }

        private bool _isInError;

        public bool IsInError
        {
            get { return _isInError; }
            set { SetProperty(ref _isInError, value); }
        }

        private bool _completed;

        public bool Completed
        {
            get { return _completed; }
            set { SetProperty(ref _completed, value); }
        }

        private ICommand _keepPlayingCommand;

        public ICommand KeepPlayingCommand
        {
            get
            {
                if (_keepPlayingCommand == null)
                {
                    _keepPlayingCommand = new Command(() =>
                        {
                            // This is not a MasterDetailPage, so App.ChangePage hands it to the
                            // main page to show.
                            App.ChangePage((Page)ViewFactory.CreatePage(typeof(PageListaSchedineSellatixViewModel)));
                        });
                }
                return _keepPlayingCommand;
            }
        }

        /// <summary>
        /// A null reply or a non-zero error code shows the error panel.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            IsWorking = true;
            try
            {
                var response = await App.Server.Execute<CouponsPurchaseResponse>(Request);
                // The null check comes first, so Error is read only when there is a reply.
                if (response == null || response.Error.Code != 0)
                    IsInError = true;
                else
                    Completed = true;
            }
            catch (Exception ex)
            {
                // A thrown exception also shows the error panel, and is then reported.
                IsInError = true;
                ex.Report();
            }
            finally
            {
                // Clears the busy state whether the request succeeded, failed or threw.
                IsWorking = false;
            }
        }
    }
}
