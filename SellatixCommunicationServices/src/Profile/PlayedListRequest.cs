/*
 * Requests one page of the player's played list from a fixed endpoint, using the player id and
 * token passed to BasicGameRequest; the constructor sets Page to 1.
 */
namespace Sellatix.Communication.Services.Profile
{
    public class PlayedListRequest : BasicGameRequest
    {
        public override string Endpoint
        {
            get { return "https://game.example/api/profile/playedlist"; }
        }

        public PlayedListRequest(int PlayerId, string Token)
            : base(PlayerId, Token)
        {
            Page = 1;
        }

        /// <summary>
        /// Pagina della lista dei pronostici sellatix
        /// </summary>
        public int Page { get; set; }
    }
}
