/*
 * Holds the Newtonsoft.Json reading of a bankroll reply. It has a top-level Error flag and a
 * DataResponse whose "list" key binds to Value, and Value carries a balance string and the "table"
 * array of Fantabetting entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Profile
{
    public class BettingBankRollResponse
    {
        public DataResponseDefinition DataResponse { get; set; }

        public bool Error { get; set; }

        [JsonObject("Table")]
        public class Fantabetting
        {  

            public string Id { get; set; }
            public string DataOraChiusura { get; set; }
            public string Type { get; set; }
            /// <summary>
            /// Balance is kept as text, as is balance in Value, so any arithmetic needs an explicit
            /// parse first.
            /// </summary>
            public string Balance { get; set; }
            public bool Win { get; set; }

        }

        [JsonObject("List")]
        public class Value
        {
            public string balance { get; set; }
            [JsonProperty("table")]
            public List<Fantabetting> fantabettings { get; set; }
        }

        public class DataResponseDefinition
        {
            [JsonProperty("list")]
            public Value Bankroll { get; set; }
            public int totals { get; set; }
        }
    }
}
