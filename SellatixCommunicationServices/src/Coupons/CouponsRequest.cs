using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Coupons
{
    /// <summary>
    /// Represents the Game service to retrieve coupons list information.
    /// </summary>
    public class CouponsRequest : BasicGameRequest
    {
        /// <summary>
        /// Gets the endpoint path for the request.
        /// </summary>
        public override string Endpoint
        {
            get
            {
                // Played coupons are selected through WithPlayed, not a separate address. A null
                // WithPlayed is left out when serialized with Json.NET, so the server gets no flag
                // rather than false.
                return "https://game-api.example/api/coupons";
            }
        }


        /// <summary>
        /// Gets or sets the flag which indicates whether the coupon list should include played ones.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? WithPlayed { get; set; }



        /// <summary>
        /// Initializes a new instance of the <see cref="CouponsRequest"/> class.
        /// </summary>
        /// <param name="PlayerId">The player identifier.</param>
        /// <param name="Token">The token.</param>
        public CouponsRequest(int PlayerId, string Token) : base(PlayerId, Token)
        {

        }
    }
}
