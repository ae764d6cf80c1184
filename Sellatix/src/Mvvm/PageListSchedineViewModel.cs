/*
 * Base for coupon-list pages: subclasses override Title, Image and GameName and fill Items, and a
 * non-zero Error.Code turns HasError on.
 */
using System.Collections.ObjectModel;
using Sellatix.Communication;

namespace Sellatix.Mvvm
{
	internal class PageListSchedineViewModel : PageViewModel
	{
		public virtual string Title => "";

		public ObservableCollection<object> Items { get; protected set; } = new ObservableCollection<object>();
        
		public virtual string Image => "";

		public virtual string GameName => "";
		public bool HasImage => !string.IsNullOrEmpty(Image);

		private Error _error;

		public Error Error
		{
			get { return _error; }
			set
			{
				// HasError is computed from _error, so it is announced together with Error.
				_error = value;
				NotifyPropertyChanged("Error");
				NotifyPropertyChanged("HasError");
			}
		}

		public bool HasError => _error != null && _error.Code != 0;
	}
}
