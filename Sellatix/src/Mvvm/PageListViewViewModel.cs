/*
 * Base class for pages that show a single list. Subclasses supply the title, the rows through
 * ProvideData and the reaction to a selected row. Rows load only while Items is empty, so a later
 * appearance keeps the list. A failed load is reported and leaves the list empty for the next try.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace Sellatix.Mvvm
{
	abstract class PageListViewViewModel : PageViewModel
	{
		public ObservableCollection<Object> Items = new ObservableCollection<object>();
		public abstract string Title { get; }
		
		internal abstract void OnItemSelected(object selectedItem);
		
        internal abstract Task<DisplayItem[]> ProvideData();

		public override async void OnViewAppearing()
		{
			if (Items.Count > 0)
			{
				return;
			}
			try
			{
				this.IsWorking = true;
				var elements = await ProvideData();
				Items.Clear();
				foreach (var el in elements)
				{
					Items.Add(el);
				}
			}
			catch (Exception ex)
			{
                ex.Report();
				UserDialogs.Instance.ShowError("Si è verificato un errore durante l'acquisizione dei dati", 3000);
			}
			finally
			{
				this.IsWorking = false;
            }
            base.OnViewAppearing();
		}

        /// <summary>
        /// Pairs the text shown in a row with the object that the row stands for.
        /// </summary>
        public class DisplayItem
        {
            public string Display { get; set; }
            public object Data { get; set; }
        }
	}
}
