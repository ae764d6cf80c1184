/*
 * Lets the user build a betting slip from a list of events, using a fixed in-page table of bet
 * types, each with two or three outcomes and their quotas. Tapping an event row sets its bet type,
 * removes its bet or picks one outcome. That choice is written into the row's
 * ListItemSchedinaEventoViewModel as Scommessa, the Valore1 to Valore3 quota slots and
 * SelectedIndex. The stake prompt and the play button read and write the page's BindingContext as
 * a PageGeneraSchedinaFantabettingViewModel. The play button checks that every finalized item has
 * a nonzero Quota before it opens the summary page.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Sellatix.Mvvm;
using Sellatix.Mvvm.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sellatix.Pages
{
    public partial class PageGeneraFantabettingSchedina : BasePage
    {
        /// <summary>
        /// Pairs an outcome label with its quota, both kept as strings so the quota can be copied
        /// straight into a row's Valore text slot.
        /// </summary>
        class PossibileEsito
        {
            public string Esito;
            public string Quota;

            public PossibileEsito(string Esito, string Quota)
            {
                this.Esito = Esito;
                this.Quota = Quota;
            }
        }

        /// <summary>
        /// One bet type. Nome is shown in the action sheet and stored as the row's Scommessa, and
        /// the order of Esiti fixes which Valore slot each outcome fills.
        /// </summary>
        class Avvenimento
        {
            public string Nome { get; set; }
            public PossibileEsito[] Esiti { get; set; }

            public Avvenimento(string Nome, params PossibileEsito[] cols)
            {
                this.Nome = Nome;
                this.Esiti = cols;
            }
        }

        /// <summary>
        /// Outcome lookups match on Nome and take the first hit, so names must stay unique. Outcome
        /// order must match slot order, and no entry may exceed three outcomes because only three
        /// slots exist.
        /// </summary>
        Avvenimento[] ListaTipoGiocate = new Avvenimento[]
        {
            new Avvenimento("Fin. 1X2", new PossibileEsito("1", "2.13"), new PossibileEsito("X", "2.13"), new PossibileEsito("2", "2.13")),
            new Avvenimento("DOP CHANCE", new PossibileEsito("1X", "2.13"), new PossibileEsito("X2", "2.13"), new PossibileEsito("12", "2.13")),
            new Avvenimento("U/O 2.50", new PossibileEsito("U2.50", "2.13"), new PossibileEsito("O2.50", "2.13")),
            new Avvenimento("U/O 1.50", new PossibileEsito("U1.50", "2.13"), new PossibileEsito("O1.50", "2.13")),
            new Avvenimento("G/NG", new PossibileEsito("G", "2.13"), new PossibileEsito("NG", "2.13")),
            new Avvenimento("Fin. 1° Tempo", new PossibileEsito("1t", "2.13"), new PossibileEsito("Xt", "2.13"), new PossibileEsito("2t", "2.13")),
            new Avvenimento("U/O 3.50", new PossibileEsito("U3.50", "2.13"), new PossibileEsito("O3.50", "2.13")),
            new Avvenimento("U/O 1°T 0.50", new PossibileEsito("Ut0.50", "2.13"), new PossibileEsito("Ot0.50", "2.13")),
            new Avvenimento("U/O 1°T 1.50", new PossibileEsito("Ut1.50", "2.13"), new PossibileEsito("Ot1.50", "2.13")),
            new Avvenimento("U/O 1°T 2.50", new PossibileEsito("Ut2.50", "2.13"), new PossibileEsito("Ot2.50", "2.13")),
        };

        public PageGeneraFantabettingSchedina()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns null when the user cancels. It also returns null if no table name equals the
        /// returned string, because FirstOrDefault yields null on no match.
        /// </summary>
        async System.Threading.Tasks.Task<Avvenimento> SelezionaTipoGiocata()
        {
            var scelta = await UserDialogs.Instance.ActionSheetAsync("Scelta", "Annulla", null, ListaTipoGiocate.Select(x => x.Nome).ToArray());

            if (scelta == "Annulla")
                return null;

            return ListaTipoGiocate.Where(x => x.Nome == scelta).FirstOrDefault();
        }

        async void OnChangeImport(object sender, EventArgs e)
        {
            var model = (this.BindingContext as PageGeneraSchedinaFantabettingViewModel);

            var val = await UserDialogs.Instance.PromptAsync("Importo per la schedina", "", "Conferma", "Annulla", "Importo da giocare", InputType.DecimalNumber);

            if (!val.Ok)
                return;

            double importo = 0;
            
            // TryParse uses the device's current culture, so the decimal separator follows it. On
            // failure the model keeps its previous Importo.
            if (double.TryParse(val.Text, out importo))
                model.Importo = importo;
            else
                UserDialogs.Instance.ShowError("L'importo inserito non è valido", 3000);
        }

        async void OnGiocaSchedina(object sender, EventArgs e)
        {
            var model = (this.BindingContext as PageGeneraSchedinaFantabettingViewModel);

            // An empty slip is rejected before the quota loop, which would otherwise pass
            // trivially.
            if (model.FinalizedItems.Length == 0)
            {
                UserDialogs.Instance.ShowError("Non hai selezionato nessun avvenimento.", 3000);
                return;
            }

            foreach (var item in model.FinalizedItems)
            {
                // A zero quota counts as an event with no outcome chosen, and the first such event
                // stops the check.
                if (item.Quota == 0)
                {
                    UserDialogs.Instance.ShowError("Non hai selezionato l'esito dell'evento per tutti gli avvenimenti.", 3000);
                    return;
                }
            }

            // The summary page gets the same view model instance, so it sees the stake and picks
            // made here. It is pushed modally: its CONFERMA closes it and shows this page again.
            await Application.Current.MainPage.Navigation.PushModalAsync(new PageRiepilogoSchedinaFantabetting()
            {
                BindingContext = this.BindingContext
            });
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this handler again with null, and this guard ends
            // that second call. Clearing the selection also lets the same row be tapped twice.
            if (e.SelectedItem == null)
                return;

            var evento = e.SelectedItem as ListItemSchedinaEventoViewModel;

            (sender as ListView).SelectedItem = null;

            var lista = new System.Collections.Generic.List<string>();

            // Choosing the type is always offered; choosing an outcome only makes sense once a bet
            // type is set.
            lista.Add("Tipo dell'evento");

            if (evento.HasScommessa)
                lista.Add("Esito dell'evento");

            // With a single option the sheet is skipped and the flow goes straight to type
            // selection; removal is offered only when a bet exists.
            string result = "Tipo dell'evento";

            if (lista.Count > 1)
                result = await UserDialogs.Instance.ActionSheetAsync("Cosa vuoi fare?", "Annulla", (evento.HasScommessa) ? "Rimuovi scommessa" : null, lista.ToArray());

            // Cancelling returns "Annulla", which matches no case, so the row is left unchanged.
            switch (result)
            {
                case "Rimuovi scommessa":

                    evento.Scommessa = "";
                    evento.Valore1 = "";
                    evento.Valore2 = "";
                    evento.Valore3 = "";

                    break;

                case "Tipo dell'evento":

                    var x = await SelezionaTipoGiocata();

                    if (x == null)
                        return;

                    // For example, "G/NG" has two outcomes, so Valore1 and Valore2 get "2.13" and
                    // Valore3 becomes empty. SelectedIndex is reset because any earlier pick
                    // referred to the old slots.
                    evento.Scommessa = x.Nome;
                    evento.Valore1 = (x.Esiti.Length >= 1) ? x.Esiti[0].Quota : "";
                    evento.Valore2 = (x.Esiti.Length >= 2) ? x.Esiti[1].Quota : "";
                    evento.Valore3 = (x.Esiti.Length >= 3) ? x.Esiti[2].Quota : "";

                    evento.SelectedIndex = -1;

                    break;

                case "Esito dell'evento":

                    // The First call needs Scommessa to hold a table name, which type selection
                    // guarantees. Each choice reads like "X 2.13".
                    var esiti = new System.Collections.Generic.List<string>();
                    // Each choice names its outcome, since the slots can hold equal quotas.
                    var tipo = ListaTipoGiocate.First(t => t.Nome == evento.Scommessa);

                    if (evento.IsValore1Enabled)
                        esiti.Add(tipo.Esiti[0].Esito + " " + evento.Valore1);

                    if (evento.IsValore2Enabled)
                        esiti.Add(tipo.Esiti[1].Esito + " " + evento.Valore2);

                    if (evento.IsValore3Enabled)
                        esiti.Add(tipo.Esiti[2].Esito + " " + evento.Valore3);

                    // A cancel result is not in the list, so the Contains check below leaves
                    // SelectedIndex as it was.
                    var es = await UserDialogs.Instance.ActionSheetAsync("Scelta", "Annulla", null, esiti.ToArray());

                    // The choices follow the slots in order, so the chosen one's position is its
                    // slot index.
                    if (esiti.Contains(es))
                        evento.SelectedIndex = esiti.IndexOf(es);

                    break;

            }

        }

    }
}
