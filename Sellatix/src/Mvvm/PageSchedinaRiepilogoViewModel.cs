/*
 * Backs the betting-slip summary page. It holds the slip totals, the header and footer sizes and
 * the list of MatchItem rows. On appearance it hands itself to one of two loader objects, chosen
 * by IsSellaTix, which fill those properties. The loaders write Title, Quota, Punti and Crediti
 * directly and then assign Items, whose setter announces all of them at once. MatchItem is the
 * view model for one row, with its text, result colour and three value/quote slots.
 */
namespace Sellatix.Mvvm
{	
	using System;
	using System.Collections.Generic;
	using Acr.UserDialogs;
	using Sellatix.Communication.Services.Profile;
	using Sellatix.Settings;
	using XLabs.Forms.Mvvm;
	using Xamarin.Forms;

	class PageSchedinaRiepilogoViewModel : PageViewModel
	{



		string _imageurl;
		public string ImageUrl
		{
			get{ return _imageurl; }
			set{ SetProperty (ref _imageurl, value, "ImageUrl"); }
		}

		/// <summary>
		/// The header is 120 in Sellatix mode and 50 otherwise; HeightFooter below is 0 and 60, so
		/// a footer takes space only in the other mode.
		/// </summary>
		public int HeightHeader
		{
			get{
				return IsSellaTix? 120 : 50;
			}
		}

		public int HeightFooter
		{
			get{
				return IsSellaTix? 0 : 60;
			}
		}

		/// <summary>
		/// These plain properties raise no change events of their own; the Items setter raises them
		/// on their behalf.
		/// </summary>
		public string Title { get; set; }
		public string Subtitle { get; set; }
		public string Quota { get; set; }
		public string Punti { get; set; }
		public int Crediti { get; set; }

		/// <summary>
		/// Derived from IsSellaTix, which is why the IsSellaTix setter also raises IsFantaBetting's
		/// change event.
		/// </summary>
		public bool IsFantaBetting{ get{ return !IsSellaTix; } }

		bool _issellatix = false;
		public bool IsSellaTix
		{
			set{ SetProperty (ref _issellatix, value, "IsSellaTix");
				NotifyPropertyChanged ("IsFantaBetting");
			}
			get{ return _issellatix; }
		}
		public List<MatchItem> _items;
		public List<MatchItem> Items {
			// The list is created on first read, so reading Items always gives a list, even after
			// null has been assigned.
			get{ return _items ?? (_items = new List<MatchItem> ()); }
			set {
				_items = value;
				NotifyPropertyChanged ("Items");
				NotifyPropertyChanged ("Quota");
				NotifyPropertyChanged ("Punti");
				NotifyPropertyChanged ("Crediti");
				NotifyPropertyChanged ("Title");
			}
		}

		/// <summary>
		/// The Fantabetting loader sends Id, Slug and Type to the server, and it also copies Type
		/// into Title.
		/// </summary>
		public string Id { get; set; }
		public string Type { get; set; }
		public string Slug { get; set; }


		public override async void OnViewAppearing ()
		{
			base.OnViewAppearing ();

			IsWorking = true;
			try{
				// IsSellaTix must be set before the page appears, or the betting loader
				// runs.
				if (IsSellaTix) {
					// A new loader object is created on each appearance; it receives this view
					// model and writes its results back into it.
					var fp = new PageSchedinaRiepilogoSellatixViewModel ();
					fp.LoadData (this);

				} else {
					var fb = new PageSchedinaRiepilogoFantabettingViewModel();
					fb.LoadData (this);
				}
			}catch(Exception except)
			{
					UserDialogs.Instance.ShowError ("Si è verificato un errore sconosciuto", 3000);
					except.Report ();
			}finally{
				IsWorking = false;
			}			
		}

		protected override void OnPropertyChanged (System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged (e);

		}

		/// <summary>
		/// One row of the summary. The loader fills the team names, match time, bet type, outcome,
		/// played quota and Esito.
		/// </summary>
		public class MatchItem : ViewModel
		{
			public string SquadraA { get; set; }
			public string SquadraB { get; set; }

			public string SquadraAImg { get; set; }
			public string SquadraBImg { get; set; }


			string _dataMatch;
			public string DataMatch
			{
				get{ return _dataMatch; }
				set{ SetProperty (ref _dataMatch, value, "DataMatch"); }
			}
			/// <summary>
			/// Rebuilt on every read from the two team names, for example "Milan vs Inter" from
			/// SquadraA "Milan" and SquadraB "Inter". The setter ignores its value.
			/// </summary>
			public FormattedString Game {
				get {
					var t = new FormattedString ();
					t.Spans.Add (new Span () { Text = SquadraA });
					t.Spans.Add (new Span () { Text = " vs " });
					t.Spans.Add (new Span () { Text = SquadraB });
					return t;
				}
				set{
				}
			}

			string _incontro;
			public string Incontro
			{
				get{ return _incontro;
				}
				set{
					SetProperty (ref _incontro, value, "Incontro");
				}
			}

			string _tipologia;
			public string Tipologia
			{
				get{ return _tipologia; }
				set{ SetProperty (ref _tipologia, value, "Tipologia");}
			}

			string _risultato;
			public string Risultato
			{
				get{ return _risultato; }
				set{
					SetProperty (ref _risultato, value, "Risultato");
				}
			}

			string _esito;
			public string Esito
			{
				get{ return _esito; }
				set{
					SetProperty (ref _esito, value, "Esito");
					// Any value other than exactly "OK", including null or an empty string,
					// selects the red colour.
					if (_esito != "OK") {
						_esitoColor = Config.RedColor;
					} else {
						_esitoColor = Config.GreenColor;
					}
				}
			}

			Color _esitoColor;
			public Color EsitoColor
			{
				get{ return _esitoColor; }
				set{ SetProperty (ref _esitoColor, value, "EsitoColor"); }
			}

			string _giocata;
			public string Giocata
			{
				get{ return _giocata; }
				set { SetProperty (ref _giocata, value, "Giocata"); }
			}

			string _quotagiocata;
			public string QuotaGiocata
			{
				get{ return _quotagiocata; }
				set{ SetProperty (ref _quotagiocata, value, "QuotaGiocata"); }
			}


			/// <summary>
			/// Indexes 0, 1 and 2 hold the data behind Valore1/Quota1, Valore2/Quota2 and
			/// Valore3/Quota3.
			/// </summary>
			public string[] _valori = new string[3];
			public double[] _quote = new double[3];

			public string Valore1
			{
				// When SetProperty reports a change, IsValore1Enabled is announced as well,
				// because it is computed from the same slot.
				set{ if(SetProperty(ref _valori[0], value, "Valore1")){ NotifyPropertyChanged("IsValore1Enabled");} }
				get{ return _valori [0]; }
			}

			public double Quota1 {
				get {
					return _quote [0];
				}
			}

			public string Valore2
			{
				set{ if(SetProperty (ref _valori[1], value, "Valore2")){NotifyPropertyChanged("IsValore2Enabled");} }
				get{ return  _valori[1]; }
			}

			public double Quota2 {
				get {
					return _quote [1];
				}
			}

			public string Valore3
			{
				set{ if(SetProperty (ref _valori[2], value, "Valore3")){ NotifyPropertyChanged("IsValore3Enabled");} }
				get{ return  _valori[2]; }
			}

			public double Quota3 {
				get {
					return _quote [2];
				}
			}

			public bool IsComplex{
				get{
					return _valori.Length > 3;
				}
			}
			public bool IsNotComplex{ get{ return !IsComplex;} }

			/// <summary>
			/// A slot counts as enabled when its value is neither null nor empty.
			/// </summary>
			public bool IsValore1Enabled{ get{ return !string.IsNullOrEmpty(_valori[0]); } }
			public bool IsValore2Enabled{ get { return !string.IsNullOrEmpty (_valori [1]); } }
			public bool IsValore3Enabled{ get{ return !string.IsNullOrEmpty (_valori [2]); } }

			public MatchItem ()
			{
			}

			private Xamarin.Forms.Color _bgColor1 = Xamarin.Forms.Color.Transparent;

			public Xamarin.Forms.Color BgColor1 {
				get { return _bgColor1; }
				set { _bgColor1 = value; }
			}

			private Xamarin.Forms.Color _bgColor2 = Xamarin.Forms.Color.Transparent;

			public Xamarin.Forms.Color BgColor2 {
				get { return _bgColor2; }
				set { _bgColor2 = value; }
			}

			private Xamarin.Forms.Color _bgColor3 = Xamarin.Forms.Color.Transparent;

			public Xamarin.Forms.Color BgColor3 {
				get { return _bgColor3; }
				set { _bgColor3 = value; }
			}

			public Xamarin.Forms.Color TextColor { get { return Config.BlueColor; } }

			private Xamarin.Forms.Color _textColor1 = Xamarin.Forms.Color.White;

			public Xamarin.Forms.Color TextColor1 {
				get { return _textColor1; }
				set { _textColor1 = value; }
			}

			private Xamarin.Forms.Color _textColor2 = Xamarin.Forms.Color.White;

			public Xamarin.Forms.Color TextColor2 {
				get { return _textColor2; }
				set { _textColor2 = value; }
			}

			private Xamarin.Forms.Color _textColor3 = Xamarin.Forms.Color.White;

			public Xamarin.Forms.Color TextColor3 {
				get { return _textColor3; }
				set { _textColor3 = value; }
			}

			/// <summary>
			/// j chooses which slot (0, 1 or 2) to highlight with a white background and blue text.
			/// Any other value changes nothing.
			/// </summary>
			internal void SetResult (int j)
			{
				if (j == 0) {
					BgColor1 = Xamarin.Forms.Color.White;
					TextColor1 = Xamarin.Forms.Color.Blue;
				}
				if (j == 1) {
					BgColor2 = Xamarin.Forms.Color.White;
					TextColor2 = Xamarin.Forms.Color.Blue;
				}
				if (j == 2) {
					BgColor3 = Xamarin.Forms.Color.White;
					TextColor3 = Xamarin.Forms.Color.Blue;
				}
			}
		}
	}
}
