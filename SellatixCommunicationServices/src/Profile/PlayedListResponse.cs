/*
 * Holds the Newtonsoft.Json reading of one played-list reply: an Error flag and a DataResponse
 * with a list of SellaTix entries plus an int totals.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Profile
{
    public class PlayedListResponse
    {
        public DataResponseDefinition DataResponse { get; set; }

        public bool Error { get; set; }

        public class ElementoSpecial
        {
            public string ElementoSpecial_Nome { get; set; }
            public int ElementoSpecial_Quantita { get; set; }
        }

        public class Specials
        {
            /// <summary>
            /// A single object, not an array, must arrive under ElementoSpecial for it to bind.
            /// </summary>
            public ElementoSpecial ElementoSpecial { get; set; }
        }

        [JsonObject("List")]
        public class SellaTix
        {
            /// <summary>
            /// Plain int, so a JSON null here makes deserialization fail, while
            /// Giocata_Risultati_Esatti and Giocata_Jolly_Ok are nullable and accept null.
            /// </summary>
            public int SellatixId { get; set; }

            public string Giocata_Data { get; set; }
            public string Giocata_Descrizione_Pronostico { get; set; }
            public string Giocata_Crediti { get; set; }
            public int? Giocata_Risultati_Esatti { get; set; }
            public bool? Giocata_Jolly_Ok { get; set; }
            public string Giocata_Punti_Assegnati { get; set; }
            public bool GiocabileForReal { get; set; }
            /// <summary>
            /// The detail reply carries the image under Giocata_Image_Pronostico instead of this
            /// name.
            /// </summary>
            public string PronosticoImage { get; set; }
            public Specials Specials { get; set; }
        }

        public class DataResponseDefinition
        {
            public List<SellaTix> list { get; set; }
            public int totals { get; set; }
        }
    }
}
