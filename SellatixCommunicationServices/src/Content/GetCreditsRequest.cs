
namespace Sellatix.Communication.Services.Content
{
    /// <summary>
    /// Represnts the Game service to retrieve credits.
    /// </summary>
    public class GetCreditsRequest : BasicGameRequest
    {
        /// <summary>
        /// Gets the endpoint path for the request.
        /// </summary>
        public override string Endpoint
        {
            get
            {
                // The path ends in singular "credit" while the class says Credits. Copy the
                // address as it stands rather than matching it to the class name.
                return "https://game-api.example/api/content/credit";
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GetCreditsRequest"/> class.
        /// </summary>
        /// <param name="PlayerId">The player identifier.</param>
        /// <param name="Token">The token.</param>
        public GetCreditsRequest(int PlayerId, string Token) : base(PlayerId, Token)
        {

        }
    }
}
