
namespace Sellatix.Communication.Services.Account
{
    /// <summary>
    /// Game service request for login information, carrying only the base player id and token.
    /// </summary>
    public class GetLoginInfoRequest : BasicGameRequest
    {
        /// <summary>
        /// Gets the endpoint path for the request.
        /// </summary>
        public override string Endpoint
        {
            get
            {
                // Capitalized path, unlike the lowercase coupon and content addresses.
                return "https://game-api.example/api/GetLoginInfo";
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GetLoginInfoRequest"/> class.
        /// </summary>
        /// <param name="PlayerId">The player identifier.</param>
        /// <param name="Token">The token.</param>
        public GetLoginInfoRequest(int PlayerId, string Token) : base(PlayerId, Token)
        {

        }
    }
}
