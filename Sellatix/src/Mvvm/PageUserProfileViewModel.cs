/*
 * Loads one player's statistics from the server each time the view appears and turns the reply
 * into four bindable groups of figures: annual and monthly, for Sellatix and for Fantabetting.
 * OnViewAppearing chooses the player id and sends GetPlayerStatisticsRequest with the session
 * token. A null reply, a reply with an error, or a thrown exception each ends in an error dialog.
 * On success, each group is built by its nested class. The monthly rows are first turned into the
 * annual row types by Same, a JSON round trip. IsWorking is true for the whole call, and the catch
 * lets every path reach its reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Sellatix.Communication.Services.Profile;
using S = Sellatix.Communication.Services.Profile.GetPlayerStatisticsResponse;

namespace Sellatix.Mvvm
{
    /// <summary>
    /// Player profile: the statistics of PlayerId, or of the logged-in player when no id is set
    /// (the dashboard's profile tab). Each figure group is the binding context of one control:
    /// GridStatistiche (Sellatix), GridStatisticheFB and GridViewStatisticheFBDettaglio
    /// (Fantabetting).
    /// </summary>
    class PageUserProfileViewModel : PageViewModel
    {
        public int UserId { get; set; }
        /// <summary>
        /// 0, the default, stands for the session's own user; OnViewAppearing makes the choice on
        /// each appearance.
        /// </summary>
        public int PlayerId { get; set; }

        StatisticheSellatix _sellatixAnnuale, _sellatixMensile;
        StatisticheFantabetting _fantabettingAnnuale, _fantabettingMensile;
        /// <summary>
        /// SetProperty raises the change notification, so a group built on a later appearance
        /// replaces the one the control is bound to.
        /// </summary>
        public StatisticheSellatix SellatixAnnuale { get { return _sellatixAnnuale; } set { SetProperty(ref _sellatixAnnuale, value); } }
        public StatisticheSellatix SellatixMensile { get { return _sellatixMensile; } set { SetProperty(ref _sellatixMensile, value); } }
        public StatisticheFantabetting FantabettingAnnuale { get { return _fantabettingAnnuale; } set { SetProperty(ref _fantabettingAnnuale, value); } }
        public StatisticheFantabetting FantabettingMensile { get { return _fantabettingMensile; } set { SetProperty(ref _fantabettingMensile, value); } }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            IsWorking = true;
            try
            {
                // Example: with PlayerId 0 the session's UserId is asked for; with PlayerId 57,
                // player 57 is.
                var playerId = PlayerId != 0 ? PlayerId : App.Server.Session.UserId;
                var response = await App.Server.Execute<GetPlayerStatisticsResponse>(new GetPlayerStatisticsRequest(playerId, App.Server.Session.Token));
                if (response == null)
                {
                    UserDialogs.Instance.ShowError("Si è verificato un errore durante\nl'acquisizione dei dati dal server.", 3000);
                }
                else if (response.HasError())
                {
                    UserDialogs.Instance.ShowError(response.GetError().Message, 3000);
                }
                else
                {
                    // A missing sellatix part or member throws inside the try and ends in the
                    // generic message; any group already assigned before the throw keeps its new
                    // value.
                    var s = response.ResponseData.sellatix;
                    SellatixAnnuale = new StatisticheSellatix("ANNUALE", s.positions.annuale, s.forecast, s.pointlist.annuale);
                    // Mensile has the same members as Annuale (and Mensile2 as Annuale2).
                    SellatixMensile = new StatisticheSellatix("MENSILE", s.positions.mensile, s.forecast, Same<S.Annuale>(s.pointlist.mensile));
                    var fb = response.ResponseData.fantabetting;
                    // A missing fantabetting part or period leaves that group null, so its control
                    // gets no figures.
                    FantabettingAnnuale = fb?.annuale == null ? null : new StatisticheFantabetting("ANNUALE", fb.annuale);
                    FantabettingMensile = fb?.mensile == null ? null : new StatisticheFantabetting("MENSILE", Same<S.Annuale2>(fb.mensile));
                }
            }
            catch (Exception ex)
            {
                // Same message as for a null reply, so the user sees one text for both cases.
                ex.Report();
                UserDialogs.Instance.ShowError("Si è verificato un errore durante\nl'acquisizione dei dati dal server.", 3000);
            }
            // Reached after success, an error reply or a caught exception, so the busy state is
            // always cleared.
            IsWorking = false;
        }

        /// <summary>
        /// Copies by serializing value to JSON and reading it back as T. Members whose JSON names
        /// match are filled, and the rest keep their defaults; a null value gives null for a class
        /// T.
        /// </summary>
        static T Same<T>(object value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Invariant culture with NumberStyles.Any, so "1,234.50" gives 1234.5; a null, empty or
        /// unreadable string gives 0, because TryParse leaves 0 on failure.
        /// </summary>
        static double Number(string value)
        {
            double number;
            double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number);
            return number;
        }

        /// <summary>
        /// Figures of GridStatistiche for one period.
        /// </summary>
        public class StatisticheSellatix
        {
            /// <summary>
            /// The position reachable with a scudetto is the PosizionePotenziale of the forecast
            /// for the standing whose name contains the period, as the standings tab picks it.
            /// </summary>
            public StatisticheSellatix(string annualeMensile, int posizione, List<S.Forecast> forecast, S.Annuale points)
            {
                AnnualeMensile = annualeMensile;
                Posizione = posizione;
                // Takes the first forecast whose upper-cased name contains the period, e.g.
                // "Classifica Mensile" for "MENSILE"; with no forecast list or no match the value
                // is 0.
                PosizioneScudetto = forecast?.FirstOrDefault(f => f.Classifica_Nome.ToUpper().Contains(annualeMensile))?.PosizionePotenziale ?? 0;
                // points and its five entries must be present; otherwise the constructor throws
                // and OnViewAppearing shows its generic error.
                Scudetti = points.scudetto.num;
                Coppe = points.coppa.num;
                Medaglie = points.medaglia.num;
                Premi = points.stella.num;
                Punti = points.punti.num;
            }

            public string AnnualeMensile { get; }
            public int Posizione { get; }
            /// <summary>
            /// A position of 0 or less counts as none, so the control can hide it.
            /// </summary>
            public bool IsPosizioneVisibile => Posizione > 0;
            public int PosizioneScudetto { get; }
            public int Scudetti { get; }
            public int Coppe { get; }
            public int Medaglie { get; }
            public int Premi { get; }
            public double Punti { get; }
        }

        /// <summary>
        /// Figures of GridStatisticheFB for one period, with the bets and lay bets detail.
        /// </summary>
        public class StatisticheFantabetting
        {
            public StatisticheFantabetting(string annualeMensile, S.Annuale2 row)
            {
                AnnualeMensile = annualeMensile;
                Position = row.ElementoClassifica_Position;
                // 0 when the row has no forecast element.
                PosizionePotenziale = row.ElementoForecast?.PosizionePotenziale ?? 0;
                Punti = row.ElementoClassifica_Punti;
                // The Have amount goes in as won and Give as played, in the order
                // DettaglioFantabetting expects.
                DettaglioScommesse = new DettaglioFantabetting("SCOMMESSE", row.ElementoClassifica_FB_Have, row.ElementoClassifica_FB_Give, row.ElementoClassifica_FB_Giocati, row.ElementoClassifica_FB_Vinti);
                DettaglioBancate = new DettaglioFantabetting("BANCATE", row.ElementoClassifica_FBBanco_Have, row.ElementoClassifica_FBBanco_Give, row.ElementoClassifica_FBBanco_Giocati, row.ElementoClassifica_FBBanco_Vinti);
            }

            public string AnnualeMensile { get; }
            public int Position { get; }
            public int PosizionePotenziale { get; }
            /// <summary>
            /// Kept as the server's string, unlike the Sellatix points, which are a number.
            /// </summary>
            public string Punti { get; }
            public DettaglioFantabetting DettaglioScommesse { get; }
            public DettaglioFantabetting DettaglioBancate { get; }
        }

        /// <summary>
        /// Figures of GridViewStatisticheFBDettaglio: FC won (have) and played (give), their
        /// difference, and the number of bets played and won.
        /// </summary>
        public class DettaglioFantabetting
        {
            public DettaglioFantabetting(string tipo, string fcVinti, string fcGiocati, int scommesseTot, int scommesseVinte)
            {
                Tipo = tipo;
                FcVinti = fcVinti;
                FcGiocati = fcGiocati;
                // Example: "150.5" won and "100" played give 50.5; an unreadable amount counts as
                // 0, so "x" and "100" give -100.
                ProfittoPerdita = Number(fcVinti) - Number(fcGiocati);
                ScommesseTot = scommesseTot;
                ScommesseVinte = scommesseVinte;
            }

            public string Tipo { get; }
            /// <summary>
            /// Both amounts stay as given strings for display; only their difference is parsed.
            /// </summary>
            public string FcVinti { get; }
            public string FcGiocati { get; }
            public double ProfittoPerdita { get; }
            public int ScommesseTot { get; }
            public int ScommesseVinte { get; }
        }
    }
}
