/*
 * Describes the Newtonsoft.Json reading of the reply for one fantabetting slip. IsError gives the
 * top-level outcome, and DataResponse carries the player, bonus, credits, quotas, points and event
 * rows. The rows can arrive in two places: wrapped under Rows as a
 * DettaglioSchedinaFantabettingRow list, or directly as the DettaglioSchedinaFantabettingRow list
 * on ResponseDataDefinition, and each place uses its own row type with identical fields.
 * Properties the JSON lacks keep their defaults, so code that reads rows has to look at both
 * places and treat a null list as empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Profile
{
    public class GetListDataFantaBettingResponse
    {
        public GetListDataFantaBettingResponse.ResponseDataDefinition DataResponse { get; set; }

        /// <summary>
        /// The attribute binds the JSON key "Error" here because a property named Error would clash
        /// with the nested Error class in the same type; the detailed number and text sit in
        /// DataResponse.error.
        /// </summary>
        [JsonProperty("Error")]
        public bool IsError { get; set; }

        public class Player
        {
            public int id { get; set; }
            public string Cognome { get; set; }
            public string Nome { get; set; }
            public string email { get; set; }
        }

        /// <summary>
        /// Has no members, so with default serializer settings whatever the server puts under
        /// Bonus.Rows is not kept and only an empty instance remains.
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
        /// One selected outcome on one match; Ok and NullEv are nullable, so a JSON null or a
        /// missing key leaves them null rather than false.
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
            /// <summary>
            /// Kept as text, so it must be parsed with an explicit culture before any calculation,
            /// since this type fixes no decimal separator.
            /// </summary>
            public string QuotaMediaAttuale { get; set; }
            public string OutcomeId_hash { get; set; }
            public string Outcome_hash { get; set; }
            public int Order { get; set; }
            public bool? Ok { get; set; }
            public bool? NullEv { get; set; }
        }

        /// <summary>
        /// Wraps the row list so it binds from an object of the form
        /// {"DettaglioSchedinaFantabettingRow": [...]} under Rows.
        /// </summary>
        public class Rows2
        {
            public List<DettaglioSchedinaFantabettingRow> DettaglioSchedinaFantabettingRow { get; set; }
        }

        public class Error
        {
            public int ErrorNumber { get; set; }
            public string ErrorDescription { get; set; }
        }

        /// <summary>
        /// Field-for-field copy of DettaglioSchedinaFantabettingRow, used for the flat list on
        /// ResponseDataDefinition; the two types are distinct, so moving rows between them needs a
        /// copy.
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

        public class ResponseDataDefinition
        {
            public Player Player { get; set; }
            public string DataOra { get; set; }
            public Bonus Bonus { get; set; }
            /// <summary>
            /// Crediti and RisultatiEsatti are plain int, so a JSON null in either makes
            /// deserialization fail, while a missing key leaves 0.
            /// </summary>
            public int Crediti { get; set; }
            public int RisultatiEsatti { get; set; }
            /// <summary>
            /// Quota, QuotaBonus, Punti and PuntiBonus stay strings and need parsing before any sum
            /// or comparison.
            /// </summary>
            public string Quota { get; set; }
            public string QuotaBonus { get; set; }
            public string Punti { get; set; }
            public string PuntiBonus { get; set; }
            public bool Win { get; set; }
            public Rows2 Rows { get; set; }
            /// <summary>
            /// Per-reply error detail, null when the server sends none; read it together with the
            /// top-level IsError flag.
            /// </summary>
            public Error error { get; set; }
            public List<DettaglioSchedinaFantabettingRow2> DettaglioSchedinaFantabettingRow { get; set; }
        }
    }
}
