/*
 * Models a bet slip in which Items holds every event and only the events with a bet make up the
 * slip. The total odds are the chosen odds multiplied together, starting from 1, and the winnings
 * are those odds times the stake. For example, odds of 1.5 and 2.0 with the minimum stake of 2
 * give odds of 3.0 and winnings of 6.0.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Sellatix.Mvvm.Controls;

namespace Sellatix.Mvvm
{
    class PageGeneraSchedinaFantabettingViewModel : PageViewModel
    {
        ObservableCollection<ListItemSchedinaEventoViewModel> _items = new ObservableCollection<ListItemSchedinaEventoViewModel>();
        public ObservableCollection<ListItemSchedinaEventoViewModel> Items { get { return _items; } set { this.SetProperty(ref _items, value); } }

        public ListItemSchedinaEventoViewModel[] FinalizedItems
        {
            get
            {
                List<ListItemSchedinaEventoViewModel> items = new List<ListItemSchedinaEventoViewModel>();
                foreach (var v in this._items)
                {
                    if (v.HasScommessa)
                    {
                        items.Add(v);
                    }
                }
                return items.ToArray();
            }
        }

        public double _importo = 2;
        /// <summary>
        /// A stake below 2 is raised to 2, and Vincita is announced too because it depends on the
        /// stake.
        /// </summary>
        public double Importo { get { return _importo; } set { _importo = value; if (_importo < 2) { _importo = 2; } NotifyPropertyChanged("Importo"); NotifyPropertyChanged("Vincita"); } }
        public double Vincita { get { return Quota * Importo; } }

        public int AvvenimentiTotale { get { return FinalizedItems.Length; } }

        /// <summary>
        /// With no event chosen the loop never runs and the odds stay at 1.
        /// </summary>
        public double Quota
        {
            get
            {
                double quota = 1;
                foreach (var v in FinalizedItems)
                {
                    quota *= v.Quota;
                }
                return quota;
            }
        }
    }
}
