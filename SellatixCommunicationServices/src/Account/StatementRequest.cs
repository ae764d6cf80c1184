
namespace Sellatix.Communication.Services.Account
{
    /// <summary>
    /// Represents the Game service to retrieve statement information.
    /// </summary>
    public class StatementRequest : BasicGameRequest
    {
        /// <summary>
        /// Gets the endpoint path for the request.
        /// </summary>
        public override string Endpoint
        {
            get
            {
                // Capitalized "Statement" sits directly under /api, not under coupons or content.
                // There are no date range or filter fields, so only the player id and token go
                // with it.
                return "https://game-api.example/api/Statement";
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="StatementRequest"/> class.
        /// </summary>
        /// <param name="PlayerId">The player identifier.</param>
        /// <param name="Token">The token.</param>
        public StatementRequest(int PlayerId, string Token) : base(PlayerId, Token)
        {

        }
    }
}
