using System;
using System.Windows.Input;
using Sellatix.Communication.Services.Coupons;
using Sellatix.Settings;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Sellatix.Mvvm.Controls
{
    /// <summary>
    /// One match line of a coupon or of the fantabetting slip, with up to three result slots and
    /// the pick. Shaped like PageSchedinaRiepilogoViewModel.MatchItem.
    /// </summary>
    public class ListItemSchedinaEventoViewModel : ViewModel
    {
        private CouponsResponse.Detail _match;

        /// <summary>
        /// Slot i holds Match.Results[i], so a pick's index is also its result's index. More than
        /// three results make the line complex. The line's class becomes its bet, so its slots show.
        /// </summary>
        public CouponsResponse.Detail Match
        {
            get { return _match; }
            set
            {
                _match = value;
                _valori = new string[Math.Max(3, value.Results.Count)];
                _quote = new double[_valori.Length];
                for (int i = 0; i < value.Results.Count; i++)
                {
                    _valori[i] = value.Results[i].Result;
                    _quote[i] = value.Results[i].Quota;
                }
                SquadraA = value.HomeTeam;
                SquadraB = value.AwayTeam;
                SquadraAImg = Config.UrlImage + value.HomeTeamImage;
                SquadraBImg = Config.UrlImage + value.AwayTeamImage;
                DataMatch = value.MatchTime;
                Jolly = value.Jolly;
                Scommessa = value.ClassName;
            }
        }

        public string SquadraA { get; set; }
        public string SquadraB { get; set; }

        public string SquadraAImg { get; set; }
        public string SquadraBImg { get; set; }

        public string DataMatch { get; set; }

        public bool Jolly { get; set; }

        public Color RowBGColor => Color.Transparent;

        public FontAttributes FontAttribute => FontAttributes.Bold;

        string _scommessa;
        /// <summary>
        /// The bet type; an empty one means no bet on this match.
        /// </summary>
        public string Scommessa
        {
            get { return _scommessa; }
            set
            {
                SetProperty(ref _scommessa, value, "Scommessa");
                NotifyPropertyChanged("HasScommessa");
                NotifyPropertyChanged("NotHasScommessa");
            }
        }

        public bool HasScommessa => !string.IsNullOrEmpty(_scommessa);
        public bool NotHasScommessa => !HasScommessa;

        /// <summary>
        /// Three slots at least, indexed from 0, back Valore1-3 and Quota1-3.
        /// </summary>
        public string[] _valori = new string[3];
        public double[] _quote = new double[3];

        public string Valore1
        {
            set { if (SetProperty(ref _valori[0], value, "Valore1")) { NotifyPropertyChanged("IsValore1Enabled"); } }
            get { return _valori[0]; }
        }

        public string Valore2
        {
            set { if (SetProperty(ref _valori[1], value, "Valore2")) { NotifyPropertyChanged("IsValore2Enabled"); } }
            get { return _valori[1]; }
        }

        public string Valore3
        {
            set { if (SetProperty(ref _valori[2], value, "Valore3")) { NotifyPropertyChanged("IsValore3Enabled"); } }
            get { return _valori[2]; }
        }

        public double Quota1 => _quote[0];
        public double Quota2 => _quote[1];
        public double Quota3 => _quote[2];

        public bool IsValore1Enabled => !string.IsNullOrEmpty(_valori[0]);
        public bool IsValore2Enabled => !string.IsNullOrEmpty(_valori[1]);
        public bool IsValore3Enabled => !string.IsNullOrEmpty(_valori[2]);

        public bool IsComplex => _valori.Length > 3;
        public bool IsNotComplex => !IsComplex;

        /// <summary>
        /// The Selected parameters of the three slots: their indexes.
        /// </summary>
        public int ValQuota1 => 0;
        public int ValQuota2 => 1;
        public int ValQuota3 => 2;

        int _selectedIndex = -1;
        /// <summary>
        /// The picked slot, -1 for none. The pick's colours, text and odds follow it.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                SetProperty(ref _selectedIndex, value, "SelectedIndex");
                foreach (var name in new[] { "Quota", "ValoreSelezionato", "AlternateTextColor", "BgValore1", "BgValore2", "BgValore3", "TextColor1", "TextColor2", "TextColor3" })
                    NotifyPropertyChanged(name);
            }
        }

        private ICommand _selected;

        public ICommand Selected
        {
            get { return _selected ?? (_selected = new Command(p => SelectedIndex = Convert.ToInt32(p))); }
        }

        /// <summary>
        /// The picked slot's odds, 0 when nothing is picked.
        /// </summary>
        public double Quota => _selectedIndex == -1 ? 0 : _quote[_selectedIndex];

        public string ValoreSelezionato => _selectedIndex == -1 ? "Nessun risultato" : _valori[_selectedIndex];

        public Color AlternateTextColor => _selectedIndex == -1 ? Config.WhiteColor : Config.YellowColor;

        public Color BgValore1 => SlotColor(0);
        public Color BgValore2 => SlotColor(1);
        public Color BgValore3 => SlotColor(2);

        public Color TextColor1 => _selectedIndex == 0 ? Config.YellowColor : Config.WhiteColor;
        public Color TextColor2 => _selectedIndex == 1 ? Config.YellowColor : Config.WhiteColor;
        public Color TextColor3 => _selectedIndex == 2 ? Config.YellowColor : Config.WhiteColor;

        Color SlotColor(int i)
        {
            return _selectedIndex == i ? Config.FpBoxSelected : Config.FpBoxNotSelected;
        }
    }
}
