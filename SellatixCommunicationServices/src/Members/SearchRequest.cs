/*
 * Carries a plain member query with only a token; the player id passed to the base is fixed at 0.
 */
using Sellatix.Communication.Services.Friends;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Members
{
    public class SearchRequest : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/member";

        public SearchRequest(string Token) : base(player_id: 0,
                                                        Token: Token)
        {

        }
    }

}
