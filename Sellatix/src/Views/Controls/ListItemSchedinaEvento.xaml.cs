/*
 * Keeps one label highlighted: tapping a label turns it white and turns the label tapped before it
 * back to gray.
 */
using System;
using Xamarin.Forms;

namespace Sellatix.Views.Controls
{
    public partial class ListItemSchedinaEvento : ContentView
    {
		private Label oldPressLabel = null;

        public ListItemSchedinaEvento()
        {
            InitializeComponent();
        }



		void TapGestureRecognizer_Tapped (object sender, EventArgs e)
		{
			// The field is null until the first tap, so there is nothing to reset then.
			if (oldPressLabel != null)
			{
				oldPressLabel.TextColor = Color.Gray;
			}
			((Label)sender).TextColor = Color.White;
			oldPressLabel = (Label)sender;
		}



    }


}
