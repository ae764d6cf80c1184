/*
 * Carries a member search under the given token; the base gets player id 0, and Search starts
 * empty until the caller sets it.
 */
using Sellatix.Communication.Services.Friends;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Members
{
    public class SearchMemberRequest : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/member/search";

        public string Search { get; set; } = "";

        public SearchMemberRequest(string Token) : base(player_id: 0,
                                                        Token: Token)
        {

        }
    }
}
