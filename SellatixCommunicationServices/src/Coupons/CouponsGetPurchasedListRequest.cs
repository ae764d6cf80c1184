
namespace Sellatix.Communication.Services.Coupons
{
    /// <summary>
    /// Represents the Game service to retrieve Purchased coupons list.
    /// </summary>
    public class CouponsGetPurchasedListRequest : BasicGameRequest
    {
        /// <summary>
        /// Gets the endpoint path for the request.
        /// </summary>
        public override string Endpoint
        {
            // Always the same absolute URL, not a path relative to some base address.
            get
            {
                // Adds no fields of its own; only the player id and token from the base describe
                // this request.
                return "https://game-api.example/api/coupons/getpurchasedlist";
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CouponsGetPurchasedListRequest"/> class.
        /// </summary>
        /// <param name="PlayerId">The player identifier.</param>
        /// <param name="Token">The token.</param>
        public CouponsGetPurchasedListRequest(int PlayerId, string Token) : base(PlayerId, Token)
        {

        }
}
}
