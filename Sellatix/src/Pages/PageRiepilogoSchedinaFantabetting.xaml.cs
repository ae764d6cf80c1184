/*
 * Summary page for a betting slip, whose confirm button shows a loading dialog for four seconds,
 * then a success message, then closes the page.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Sellatix.Communication;
using Xamarin.Forms;

namespace Sellatix.Pages
{
    public partial class PageRiepilogoSchedinaFantabetting : BasePage
    {

        public PageRiepilogoSchedinaFantabetting()
        {
            InitializeComponent();
        }

        async void OnConfermaSchedina(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Sto giocando la schedina, attendere .. ");
            await Task.Delay(4000);        

            UserDialogs.Instance.ShowSuccess("Schedina giocata con successo!", 3000);
            // Waits the same 3000 ms the success message is shown, so the page closes only after
            // it has been seen.
            await Task.Delay(3000);

            // The slip pushed this page modally, so closing it shows the slip again.
            await Navigation.PopModalAsync();
        }
    }   
}
