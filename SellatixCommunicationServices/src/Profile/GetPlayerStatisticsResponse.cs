/*
 * Maps the player-statistics reply, whose payload sits under ResponseData rather than a
 * DataResponse key, into a tree of nested classes bound by property name. The sellatix branch
 * holds counters, standings, positions, a level and point lists split into annuale and mensile;
 * fantabetting holds two ranking entries with the same split. Because fantabetting may arrive as
 * an empty array instead of an object, the OnError hook on ResponseDataDefinition swallows that
 * one binding failure. Error stays untyped: HasError tests its shape and GetError re-reads it as
 * the Login Error type.
 */
using Sellatix.Communication.Services.Login;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sellatix.Communication.Services.Profile
{
    public class GetPlayerStatisticsResponse
    {
        public bool HasError() {
            if (Error == null)
                return false;

            // Null counts as no error; any other value counts only if its text opens with '{'
            // after leading whitespace, so a string or JArray Error returns false.
            return Error.ToString().TrimStart().StartsWith("{");
        }

        public Error GetError()
        {
            // Round-trips Error through its JSON text into the typed Error; call only after
            // HasError() is true, since a null Error throws on ToString and text that is not a
            // JSON object fails to deserialize.
            return JsonConvert.DeserializeObject<Error>(Error.ToString());
        }

        // {"ResponseData":{"sellatix":{"real_percent":35,"played_performed":112,"exact_total_outcomes":0,"total_outcomes_played":41,"standings":{"annuale":127,"mensile":1},"positions":{"annuale":78,"mensile":38},"userlevel":"Maestro","pointlist":{"annuale":{"scudetto":{"num":0,"icn":null},"coppa":{"num":0,"icn":null},"medaglia":{"num":0,"icn":null},"stella":{"num":0,"icn":null},"punti":{"num":164,"icn":"assets/trophies/points.png"}},"mensile":{"scudetto":{"num":0,"icn":null},"coppa":{"num":0,"icn":null},"medaglia":{"num":0,"icn":null},"stella":{"num":0,"icn":null},"punti":{"num":54,"icn":"assets/trophies/points.png"}}}},"fantabetting":[]},"Error":null}

        public object Error { get; set; }

        /// <summary>
        /// Standings and Positions each hold one whole number per period key, annuale and mensile;
        /// the sample gives 127 and 1 for standings, 78 and 38 for positions.
        /// </summary>
        public class Standings
        {
            public int annuale { get; set; }
            public int mensile { get; set; }
        }

        public class Positions
        {
            public int annuale { get; set; }
            public int mensile { get; set; }
        }

        /// <summary>
        /// Scudetto, Coppa, Medaglia and Stella share one shape: an int count num and an icn
        /// string.
        /// </summary>
        public class Scudetto
        {
            public int num { get; set; }
            /// <summary>
            /// A JSON null leaves icn null, as in every sample entry with num 0.
            /// </summary>
            public string icn { get; set; }
        }

        public class Coppa
        {
            public int num { get; set; }
            public string icn { get; set; }
        }

        public class Medaglia
        {
            public int num { get; set; }
            public string icn { get; set; }
        }

        public class Stella
        {
            public int num { get; set; }
            public string icn { get; set; }
        }

        public class Punti
        {
            /// <summary>
            /// double, unlike the int counts of the other four entries, so a fractional point total
            /// binds; whole values such as 164 and 54 also fit.
            /// </summary>
            public double num { get; set; }
            public string icn { get; set; }
        }

        /// <summary>
        /// Annuale and Mensile are identical sets of five entries; each Pointlist holds one for
        /// each period key.
        /// </summary>
        public class Annuale
        {
            public Scudetto scudetto { get; set; }
            public Coppa coppa { get; set; }
            public Medaglia medaglia { get; set; }
            public Stella stella { get; set; }
            public Punti punti { get; set; }
        }

        public class Mensile
        {
            public Scudetto scudetto { get; set; }
            public Coppa coppa { get; set; }
            public Medaglia medaglia { get; set; }
            public Stella stella { get; set; }
            public Punti punti { get; set; }
        }

        public class Pointlist
        {
            public Annuale annuale { get; set; }
            public Mensile mensile { get; set; }
        }

        /// <summary>
        /// Same fields as ElementoForecast and ElementoForecast2. It is listed under
        /// Sellatix.forecast, which the sample reply does not include, so forecast can stay null.
        /// </summary>
        public class Forecast
        {
            public int ClassificaDati_PlayerId { get; set; }
            public int Classifica_Id { get; set; }
            public string Classifica_Nome { get; set; }
            public string dataCompetenza { get; set; }
            public int PosizioneReale { get; set; }
            public int PosizionePotenziale { get; set; }
        }

        /// <summary>
        /// Matches the "sellatix" object in ResponseData. Property names follow the JSON keys
        /// exactly because no JsonProperty names are set.
        /// </summary>
        public class Sellatix
        {
            /// <summary>
            /// Whole-number counters from the reply; the sample gives real_percent 35,
            /// played_performed 112, exact_total_outcomes 0 and total_outcomes_played 41.
            /// </summary>
            public int real_percent { get; set; }
            public int played_performed { get; set; }
            public int exact_total_outcomes { get; set; }
            public int total_outcomes_played { get; set; }
            public Standings standings { get; set; }
            public Positions positions { get; set; }
            public string userlevel { get; set; }
            public Pointlist pointlist { get; set; }
            /// <summary>
            /// A list, so each forecast item binds to one Forecast; an empty array gives an empty
            /// list.
            /// </summary>
            public List<Forecast> forecast { get; set; }
        }

        /// <summary>
        /// Declares no members, so any JSON object sent here binds to an empty instance and its
        /// keys are dropped under the serializer's default of ignoring unknown members.
        /// </summary>
        public class ElementoClassificaSpecials
        {
        }

        /// <summary>
        /// PositionFrom and PositionTo give a position range with a minimoPunti value;
        /// PremioPotenziale2 repeats these four and adds Nome, Descrizione, Thumb and Image.
        /// </summary>
        public class PremioPotenziale
        {
            public int PremioId { get; set; }
            public int PositionFrom { get; set; }
            public int PositionTo { get; set; }
            public int minimoPunti { get; set; }
        }

        /// <summary>
        /// Nested in each Annuale2 entry, one forecast per ranking entry.
        /// </summary>
        public class ElementoForecast
        {
            public int ClassificaDati_PlayerId { get; set; }
            public int Classifica_Id { get; set; }
            public string Classifica_Nome { get; set; }
            public string dataCompetenza { get; set; }
            public int PosizioneReale { get; set; }
            public int PosizionePotenziale { get; set; }
        }

        /// <summary>
        /// One ranking entry under fantabetting.annuale; Mensile2 has the same members, differing
        /// only in using the types suffixed 2.
        /// </summary>
        public class Annuale2
        {
            public int ElementoClassifica_Position { get; set; }
            public int ElementoClassifica_PositionByPunti { get; set; }
            public int ElementoClassifica_PlayerId { get; set; }
            public string ElementoClassifica_PlayerNickName { get; set; }
            public string ElementoClassifica_PlayerAvatar { get; set; }
            public bool ElementoClassifica_PlayerVIP { get; set; }
            public string ElementoClassifica_PlayerLevel { get; set; }
            /// <summary>
            /// PntFrom and PntTo are whole numbers while Punti below is text, so comparing the
            /// player's points against this range needs parsing first.
            /// </summary>
            public int ElementoClassifica_PlayerLevel_PntFrom { get; set; }
            public int ElementoClassifica_PlayerLevel_PntTo { get; set; }
            /// <summary>
            /// Kept as string, as are the Ranking Punti values and the Have and Give sums, so no
            /// numeric parsing happens during binding.
            /// </summary>
            public string ElementoClassifica_Punti { get; set; }
            public int ElementoClassifica_Ranking_PlayerLevelId { get; set; }
            public int ElementoClassifica_Ranking_PosAssoluta { get; set; }
            public int ElementoClassifica_Ranking_PosInLivello { get; set; }
            public string ElementoClassifica_Ranking_PuntiMedi { get; set; }
            public string ElementoClassifica_Ranking_PuntiEffigi { get; set; }
            public string ElementoClassifica_Ranking_PuntiTotali { get; set; }
            public int ElementoClassifica_RecordPosizione { get; set; }
            public int ElementoClassifica_RecordPosizionePunti { get; set; }
            public int ElementoClassifica_RecordPosizioneTotaleRank { get; set; }
            public int ElementoClassifica_RecordPosizioneInCategoriaRank { get; set; }
            public string ElementoClassifica_SumHave { get; set; }
            public string ElementoClassifica_SumGive { get; set; }
            public string ElementoClassifica_FB_Have { get; set; }
            public string ElementoClassifica_FB_Give { get; set; }
            public string ElementoClassifica_FBBanco_Have { get; set; }
            public string ElementoClassifica_FBBanco_Give { get; set; }
            public int ElementoClassifica_FB_Giocati { get; set; }
            public int ElementoClassifica_FB_Vinti { get; set; }
            public int ElementoClassifica_FBBanco_Giocati { get; set; }
            public int ElementoClassifica_FBBanco_Vinti { get; set; }
            public string ElementoClassifica_DataCompetenza { get; set; }
            public int ElementoClassifica_Punti_ClassificheDatiId { get; set; }
            public ElementoClassificaSpecials ElementoClassifica_Specials { get; set; }
            public PremioPotenziale PremioPotenziale { get; set; }
            public ElementoForecast ElementoForecast { get; set; }
        }

        /// <summary>
        /// Separate empty type for Mensile2, behaving like ElementoClassificaSpecials.
        /// </summary>
        public class ElementoClassificaSpecials2
        {
        }

        public class PremioPotenziale2
        {
            public int PremioId { get; set; }
            public string Nome { get; set; }
            public string Descrizione { get; set; }
            public string Thumb { get; set; }
            public string Image { get; set; }
            public int PositionFrom { get; set; }
            public int PositionTo { get; set; }
            public int minimoPunti { get; set; }
        }

        public class ElementoForecast2
        {
            public int ClassificaDati_PlayerId { get; set; }
            public int Classifica_Id { get; set; }
            public string Classifica_Nome { get; set; }
            public string dataCompetenza { get; set; }
            public int PosizioneReale { get; set; }
            public int PosizionePotenziale { get; set; }
        }

        /// <summary>
        /// Mirror of Annuale2 for the mensile key; its PremioPotenziale uses the wider
        /// PremioPotenziale2.
        /// </summary>
        public class Mensile2
        {
            public int ElementoClassifica_Position { get; set; }
            public int ElementoClassifica_PositionByPunti { get; set; }
            public int ElementoClassifica_PlayerId { get; set; }
            public string ElementoClassifica_PlayerNickName { get; set; }
            public string ElementoClassifica_PlayerAvatar { get; set; }
            public bool ElementoClassifica_PlayerVIP { get; set; }
            public string ElementoClassifica_PlayerLevel { get; set; }
            public int ElementoClassifica_PlayerLevel_PntFrom { get; set; }
            public int ElementoClassifica_PlayerLevel_PntTo { get; set; }
            public string ElementoClassifica_Punti { get; set; }
            public int ElementoClassifica_Ranking_PlayerLevelId { get; set; }
            public int ElementoClassifica_Ranking_PosAssoluta { get; set; }
            public int ElementoClassifica_Ranking_PosInLivello { get; set; }
            public string ElementoClassifica_Ranking_PuntiMedi { get; set; }
            public string ElementoClassifica_Ranking_PuntiEffigi { get; set; }
            public string ElementoClassifica_Ranking_PuntiTotali { get; set; }
            public int ElementoClassifica_RecordPosizione { get; set; }
            public int ElementoClassifica_RecordPosizionePunti { get; set; }
            public int ElementoClassifica_RecordPosizioneTotaleRank { get; set; }
            public int ElementoClassifica_RecordPosizioneInCategoriaRank { get; set; }
            public string ElementoClassifica_SumHave { get; set; }
            public string ElementoClassifica_SumGive { get; set; }
            public string ElementoClassifica_FB_Have { get; set; }
            public string ElementoClassifica_FB_Give { get; set; }
            public string ElementoClassifica_FBBanco_Have { get; set; }
            public string ElementoClassifica_FBBanco_Give { get; set; }
            public int ElementoClassifica_FB_Giocati { get; set; }
            public int ElementoClassifica_FB_Vinti { get; set; }
            public int ElementoClassifica_FBBanco_Giocati { get; set; }
            public int ElementoClassifica_FBBanco_Vinti { get; set; }
            public string ElementoClassifica_DataCompetenza { get; set; }
            public int ElementoClassifica_Punti_ClassificheDatiId { get; set; }
            public ElementoClassificaSpecials2 ElementoClassifica_Specials { get; set; }
            public PremioPotenziale2 PremioPotenziale { get; set; }
            public ElementoForecast2 ElementoForecast { get; set; }
        }

        /// <summary>
        /// Expects a JSON object with annuale and mensile keys; either part stays null if its key
        /// is absent.
        /// </summary>
        public class Fantabetting
        {
            public Annuale2 annuale { get; set; }
            public Mensile2 mensile { get; set; }
        }

        public class ResponseDataDefinition
        {
            /// <summary>
            /// Unlike fantabetting, sellatix has no error hook, so a shape mismatch here still
            /// fails the whole parse.
            /// </summary>
            public Sellatix sellatix { get; set; }
            /// <summary>
            /// Ignore skips a JSON null for fantabetting during reading and omits a null one when
            /// writing.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Fantabetting fantabetting { get; set; }

            /// <summary>
            /// The empty array sent for a player with no fantabetting figures leaves fantabetting
            /// null.
            /// </summary>
            [OnError]
            internal void OnError(StreamingContext context, ErrorContext errorContext)
            {
                // Member holds the name being bound, so the error is marked handled only for
                // fantabetting; a mismatch anywhere else stays unhandled and propagates. E.g.
                // "fantabetting":[] raises a token error, Handled becomes true, and the property
                // keeps its default null.
                errorContext.Handled = "fantabetting".Equals(errorContext.Member);
            }
        }

        /// <summary>
        /// Must match the sample's ResponseData key by name; a different name without a
        /// JsonProperty attribute would leave it null.
        /// </summary>
        public ResponseDataDefinition ResponseData { get; set; }
    }
}
