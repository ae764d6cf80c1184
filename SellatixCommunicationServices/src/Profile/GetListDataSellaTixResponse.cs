/*
 * Describes the Newtonsoft.Json reading of the detail reply for one played entry.
 * ResponseDataDefinition merges two shapes: the Giocata_* play fields with their Dettagli,
 * Specials, ClassificaDati and Proiezioni sections, and the same player, bonus, quota and row
 * fields as GetListDataFantaBettingResponse. Whatever part the JSON omits keeps its defaults,
 * which are null for objects and strings and 0 or false for value types. The nested types here are
 * separate from the same-named ones in the other response classes, so values cannot pass between
 * them without copying.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Profile
{
    public class GetListDataSellaTixResponse
    {
        public GetListDataSellaTixResponse.ResponseDataDefinition DataResponse { get; set; }

        /// <summary>
        /// Binds the top-level JSON key "Error"; the detailed number and text come in
        /// DataResponse.error.
        /// </summary>
        [JsonProperty("Error")]
        public bool IsError { get; set; }

        public class ErrorResponse
        {
            public int ErrorNumber { get; set; }
            public string ErrorDescription { get; set; }
        }

        /// <summary>
        /// One event of the play; Quota is text, and Annullato and Jolly are plain bool, so a JSON
        /// null in them makes deserialization fail while a missing key gives false.
        /// </summary>
        public class DettaglioGiocata
        {
            public string Data_Evento { get; set; }
            public string Nome_Evento { get; set; }
            public string Classe { get; set; }
            public string Esito { get; set; }
            public string Esito2 { get; set; }
            public string Esito_Giocato { get; set; }
            public string Quota { get; set; }
            public bool Annullato { get; set; }
            public bool Jolly { get; set; }
        }

        /// <summary>
        /// Wraps the event list so it binds from {"DettaglioGiocata": [...]} under Dettagli.
        /// </summary>
        public class Dettagli
        {
            public List<DettaglioGiocata> DettaglioGiocata { get; set; }
        }

        public class ElementoSpecial
        {
            public string ElementoSpecial_Nome { get; set; }
            public int ElementoSpecial_Quantita { get; set; }
        }

        /// <summary>
        /// Holds a single ElementoSpecial object, not a list, so the JSON must carry one object
        /// under that key for it to bind.
        /// </summary>
        public class Specials
        {
            public ElementoSpecial ElementoSpecial { get; set; }
        }

        public class Specials2
        {
            /// <summary>
            /// Typed as object, so Newtonsoft keeps the raw value: a JObject or JArray for
            /// structured JSON and a boxed primitive for a scalar, which a caller must check before
            /// use.
            /// </summary>
            public object ClassificheDatiSpecials { get; set; }

        }

        /// <summary>
        /// One ranking entry for the player; Punti and the Ranking_Punti values stay text and need
        /// parsing before comparison.
        /// </summary>
        public class ClassificaDati2
        {
            public int Id { get; set; }
            public int CalcoloId { get; set; }
            public string Date { get; set; }
            public string DataCompetenza { get; set; }
            public int ClassificaId { get; set; }
            public string ClassificaNome { get; set; }
            public int PlayerId { get; set; }
            public string Punti { get; set; }
            public int Special { get; set; }
            public int Posizione { get; set; }
            public int PosizionePunti { get; set; }
            public object Ranking_PlayerLevelId { get; set; }
            public int Ranking_PosAssoluta { get; set; }
            public int Ranking_PosInLivello { get; set; }
            public string Ranking_PuntiMedi { get; set; }
            public string Ranking_PuntiEffigi { get; set; }
            public string Ranking_PuntiTotali { get; set; }
            public int PosizioneScudetti { get; set; }
            public int PosizioneMedaglie { get; set; }
            public int PosizioneCoppe { get; set; }
            public int PosizioneStelle { get; set; }
            public int RecordPosizione { get; set; }
            public int RecordPosizionePunti { get; set; }
            public int RecordPosizioneTotaleRank { get; set; }
            public int RecordPosizioneInCategoriaRank { get; set; }
            /// <summary>
            /// These members mix object and string types: FB_Giocati and FB_Vinti arrive as text,
            /// while the FBBanco_ counterparts and the Have/Give values keep raw JSON values as in
            /// Specials2.
            /// </summary>
            public object SumHave { get; set; }
            public object SumGive { get; set; }
            public object FB_Have { get; set; }
            public object FB_Give { get; set; }
            public object FBBanco_Have { get; set; }
            public object FBBanco_Give { get; set; }
            public string FB_Giocati { get; set; }
            public string FB_Vinti { get; set; }
            public object FBBanco_Giocati { get; set; }
            public object FBBanco_Vinti { get; set; }
            public Specials2 Specials { get; set; }
        }

        /// <summary>
        /// Wraps the ranking list so it binds from {"ClassificaDati": [...]}.
        /// </summary>
        public class ClassificaDatiResponse
        {
            public List<GetListDataSellaTixResponse.ClassificaDati2> ClassificaDati { get; set; }
        }

        /// <summary>
        /// Prize tied to a ranking through ClassificaId and bounded by the two int positions
        /// PosizioneDa and PosizioneA; MinimoPunti, ValidoDal and ValidoAl are text.
        /// </summary>
        public class Premio
        {
            public int id { get; set; }
            public int ClassificaId { get; set; }
            public int PosizioneDa { get; set; }
            public int PosizioneA { get; set; }
            public string MinimoPunti { get; set; }
            public string ValidoDal { get; set; }
            public string ValidoAl { get; set; }
            public string Nome { get; set; }
            public string Descrizione { get; set; }
            public string Thumb { get; set; }
            public string Image { get; set; }
            public object MailSend { get; set; }
        }

        public class ProiezioneInClassificheSellatix
        {
            public int ClassificaId { get; set; }
            public string ClassificaNome { get; set; }
            public int PosizioneReale { get; set; }
            public int PosizionePotenziale { get; set; }
            /// <summary>
            /// Null when the JSON gives no prize for this projection.
            /// </summary>
            public Premio Premio { get; set; }
        }

        /// <summary>
        /// Wraps the projection list so it binds from {"ProiezioneInClassificheSellatix": [...]}.
        /// </summary>
        public class Proiezioni
        {
            public List<GetListDataSellaTixResponse.ProiezioneInClassificheSellatix> ProiezioneInClassificheSellatix { get; set; }
        }

        public class ResponseDataDefinition
        {
            public string Giocata_Data { get; set; }
            public string Giocata_Descrizione_Pronostico { get; set; }
            public string Giocata_Image_Pronostico { get; set; }
            public string Giocata_Crediti { get; set; }
            /// <summary>
            /// Nullable, so a JSON null stays null instead of failing, unlike RisultatiEsatti
            /// below, which is plain int.
            /// </summary>
            public int? Giocata_Risultati_Esatti { get; set; }
            public bool? Giocata_Jolly_Ok { get; set; }
            public string Giocata_Punti_Assegnati { get; set; }
            public bool GiocabileForReal { get; set; }
            /// <summary>
            /// Kept as text, so it must be parsed before it is used as a multiplier.
            /// </summary>
            public string JollyMultiplier { get; set; }
            public int PlayerId { get; set; }
            /// <summary>
            /// Detail of a server-side failure, separate from the top-level IsError flag.
            /// </summary>
            public ErrorResponse error { get; set; }
            public Dettagli Dettagli { get; set; }
            public Specials Specials { get; set; }
            public ClassificaDatiResponse ClassificaDati { get; set; }
            public Proiezioni Proiezioni { get; set; }
            /// <summary>
            /// From here on the fields repeat the fantabetting reply, and for a reply that carries
            /// only the Giocata_* part they stay at their defaults.
            /// </summary>
            public Player Player { get; set; }
            public string DataOra { get; set; }
            public Bonus Bonus { get; set; }
            public int Crediti { get; set; }
            public int RisultatiEsatti { get; set; }
            public string Quota { get; set; }
            public string QuotaBonus { get; set; }
            public string Punti { get; set; }
            public string PuntiBonus { get; set; }
            public bool Win { get; set; }
            /// <summary>
            /// Rows and DettaglioSchedinaFantabettingRow are two places for the same kind of event
            /// row, one wrapped and one flat, so a reader has to check both.
            /// </summary>
            public Rows2 Rows { get; set; }
            public List<GetListDataSellaTixResponse.DettaglioSchedinaFantabettingRow2> DettaglioSchedinaFantabettingRow { get; set; }
        }

        public class Player
        {
            public int id { get; set; }
            public string Cognome { get; set; }
            public string Nome { get; set; }
            public string email { get; set; }
        }

        /// <summary>
        /// Empty, so with default serializer settings the content under Bonus.Rows is not kept.
        /// </summary>
        public class Rows
        {
        }

        public class Bonus
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public string Descrizione { get; set; }
            public int Type { get; set; }
            public int Fix_MinAvv { get; set; }
            public string Fix_MinQuota { get; set; }
            public string Fix_Rate { get; set; }
            public Rows Rows { get; set; }
        }

        /// <summary>
        /// Same shape as DettaglioSchedinaFantabettingRow2. Ok and NullEv stay null for events not
        /// yet settled.
        /// </summary>
        public class DettaglioSchedinaFantabettingRow
        {
            public int Country_Id { get; set; }
            public string Country_Name { get; set; }
            public int MasterGroup_Id { get; set; }
            public string MasterGroup_Name { get; set; }
            public int Group_Id { get; set; }
            public string Group_Name { get; set; }
            public string Group_FullName { get; set; }
            public int Match_Id { get; set; }
            public string Match_Time { get; set; }
            public int Match_hteamId { get; set; }
            public string Match_hteam { get; set; }
            public int Match_ateamId { get; set; }
            public string Match_ateam { get; set; }
            public int Type_Id { get; set; }
            public int TypeViewOrder { get; set; }
            public string Type_Hash { get; set; }
            public string Type_Naming_Translate { get; set; }
            public string Type_Naming_TranslateShort { get; set; }
            public string Type_Naming_Translate_Full { get; set; }
            public string Type_Naming_TranslateShort_Full { get; set; }
            public int TypeNamingRowId { get; set; }
            public int OutcomeViewOrder { get; set; }
            public string Outcome { get; set; }
            public string QuotaMediaAttuale { get; set; }
            public string OutcomeId_hash { get; set; }
            public string Outcome_hash { get; set; }
            public int Order { get; set; }
            public bool? Ok { get; set; }
            public bool? NullEv { get; set; }
        }

        /// <summary>
        /// Wrapper for the nested row list; its rows use DettaglioSchedinaFantabettingRow, while
        /// the flat list on ResponseDataDefinition uses DettaglioSchedinaFantabettingRow2.
        /// </summary>
        public class Rows2
        {
            public List<DettaglioSchedinaFantabettingRow> DettaglioSchedinaFantabettingRow { get; set; }
        }

        /// <summary>
        /// A separate type from DettaglioSchedinaFantabettingRow, so rows from Rows and rows from
        /// the flat list cannot share a variable without conversion.
        /// </summary>
        public class DettaglioSchedinaFantabettingRow2
        {
            public int Country_Id { get; set; }
            public string Country_Name { get; set; }
            public int MasterGroup_Id { get; set; }
            public string MasterGroup_Name { get; set; }
            public int Group_Id { get; set; }
            public string Group_Name { get; set; }
            public string Group_FullName { get; set; }
            public int Match_Id { get; set; }
            public string Match_Time { get; set; }
            public int Match_hteamId { get; set; }
            public string Match_hteam { get; set; }
            public int Match_ateamId { get; set; }
            public string Match_ateam { get; set; }
            public int Type_Id { get; set; }
            public int TypeViewOrder { get; set; }
            public string Type_Hash { get; set; }
            public string Type_Naming_Translate { get; set; }
            public string Type_Naming_TranslateShort { get; set; }
            public string Type_Naming_Translate_Full { get; set; }
            public string Type_Naming_TranslateShort_Full { get; set; }
            public int TypeNamingRowId { get; set; }
            public int OutcomeViewOrder { get; set; }
            public string Outcome { get; set; }
            public string QuotaMediaAttuale { get; set; }
            public string OutcomeId_hash { get; set; }
            public string Outcome_hash { get; set; }
            public int Order { get; set; }
            public bool? Ok { get; set; }
            public bool? NullEv { get; set; }
        }
    }
}
