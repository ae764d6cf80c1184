/*
 * Describes a profile update request with a fixed endpoint, plus settable name, password, phone
 * and notification fields on top of the base request's player id and token.
 */
using Sellatix.Communication.Services;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Profile
{
    public class UpdateProfileRequest : BasicGameRequest
    {
        public override string Endpoint => "https://predictions.example/api/profile/update";

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string Password { get; set; }

        public string Cellular { get; set; }

        public NotificationDefinition Notification { get; set; }

        /// <summary>
        /// The constructor sets none of the added properties, so they stay null until assigned.
        /// </summary>
        public UpdateProfileRequest(int PlayerId, string Token) : base(PlayerId, Token) { }

        /// <summary>
        /// Holds eight notification settings, each kept as an int.
        /// </summary>
        public class NotificationDefinition
        {
            public int avviso_nuovo_pronostico { get; set; }

            public int sellatix_giocata_schedina { get; set; }

            public int info_resoconto_spoglio_fantabetting { get; set; }

            public int info_resoconto_spoglio_fantabetting_banco { get; set; }

            public int info_resoconto_spoglio_sellatix { get; set; }

            public int info_accettazione_fantabetting { get; set; }

            public int info_accettazione_fantabetting_banco { get; set; }

            public int info_crediti_periodici { get; set; }
        }
    }
}
