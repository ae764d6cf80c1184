
namespace Sellatix.Communication.Services.Content
{
    /// <summary>
    /// Represents the Game service to retrieve the news.
    /// </summary>
    public class GetNewsRequest : BasicGameRequest
    {
        /// <summary>
        /// Gets the endpoint path for the request.
        /// </summary>
        public override string Endpoint
        {
            get
            {
                // Fixed absolute URL under content. The request carries only the base player id
                // and token, so every call for a player asks for the same news.
                return "https://game-api.example/api/content/news";
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GetNewsRequest"/> class.
        /// </summary>
        /// <param name="PlayerId">The player identifier.</param>
        /// <param name="Token">The token.</param>
        public GetNewsRequest(int PlayerId, string Token) : base(PlayerId, Token)
        {

        }
    }
}
