/*
 * Holds one coupon's detail page: setting Coupon rebuilds the event list, the header preview and
 * the invested and recovered amounts. Scudetti, Coppe, Medaglie and Stelle are plain bindable
 * values that are not set here.
 */
using System.Collections.ObjectModel;

using Sellatix.Communication.Services.Coupons;
using Sellatix.Communication.Services.Login;
using Sellatix.Mvvm.Controls;

namespace Sellatix.Mvvm
{
	internal class PageSchedinaViewModel : PageViewModel
	{
		public PreviewSchedinaViewModel _header;

		public PreviewSchedinaViewModel Header
		{
			get { return _header; }
			set { SetProperty(ref _header, value); }
		}

		private ObservableCollection<ListItemSchedinaEventoViewModel> _items = new ObservableCollection<ListItemSchedinaEventoViewModel>();

		public ObservableCollection<ListItemSchedinaEventoViewModel> Items
		{
			get { return _items; }
			set { base.SetProperty(ref _items, value); }
		}

		private int _scudetti;

		public int Scudetti
		{
			get { return _scudetti; }
			set { SetProperty(ref _scudetti, value); }
		}

		private int _coppe;

		public int Coppe
		{
			get { return _coppe; }
			set { SetProperty(ref _coppe, value); }
		}

		private int _medaglie;

		public int Medaglie
		{
			get { return _medaglie; }
			set { SetProperty(ref _medaglie, value); }
		}
		
		private int _stelle;

		public int Stelle
		{
			get { return _stelle; }
			set { SetProperty(ref _stelle, value); }
		}
		
		private double _fcrec;

		public double FCRecuperati
		{
			get { return _fcrec; }
			set { SetProperty(ref _fcrec, value); }
		}
		
		private double _fcinvestiti;

		public double FCInvestiti
		{
			get { return _fcinvestiti; }
			set { SetProperty(ref _fcinvestiti, value); }
		}
		


		private CouponsResponse.DataResponseDefinition _coupon;

		public CouponsResponse.DataResponseDefinition Coupon
		{
			get { return _coupon; }
			set
			{
				// Assigning the same object again does nothing; a different coupon clears Items
				// first, so events from two coupons never mix.
				if (_coupon != value)
				{
					_coupon = value;

					Items.Clear();

					for(int i =0; i < Coupon.Detail.Count ; i++)
					{
						Items.Add(new ListItemSchedinaEventoViewModel()
						{
							Match = Coupon.Detail[i]
						});
					}

					Header = new PreviewSchedinaViewModel()
					{
						Coupon = _coupon
					};

					FCInvestiti = Coupon.FixedAmount;
					// Recovered is the stake times the jolly multiplier: a FixedAmount of 10 with
					// a JollyMultiplier of 2.5 gives 25.
					FCRecuperati = Coupon.FixedAmount * Coupon.JollyMultiplier;
				}
			}
		}
	}
}
