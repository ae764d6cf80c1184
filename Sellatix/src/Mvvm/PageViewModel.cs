using System.Windows.Input;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Base of the page view models. IsWorking also sets IsBusy, because the dashboard spinner
    /// listens only to IsBusy while the pages set IsWorking.
    /// </summary>
    public class PageViewModel : ViewModel
    {
        private bool _isWorking;
        private ICommand _doWork;

        public bool IsWorking
        {
            get { return _isWorking; }
            set
            {
                SetProperty(ref _isWorking, value);
                NotifyPropertyChanged("IsNotWorking");
                IsBusy = value;
            }
        }

        public bool IsNotWorking => !_isWorking;

        /// <summary>
        /// The command built once by CreateWork; the pages bind their main button to it.
        /// </summary>
        public ICommand DoWork => _doWork ?? (_doWork = CreateWork());

        protected virtual ICommand CreateWork()
        {
            return null;
        }
    }
}
