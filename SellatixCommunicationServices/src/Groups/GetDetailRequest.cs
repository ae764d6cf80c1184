/*
 * Carries a group-detail query: the caller's player id and token pass to the request base, and
 * GroupId selects the group to describe.
 */
using Sellatix.Communication.Services.Friends;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Groups
{
    public class GetDetailRequest : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/groups/details";

        public int GroupId { get; set; }

        public GetDetailRequest(int PlayerId, string Token, int GroupId) : base(player_id: PlayerId,
                                                                                Token: Token)
        {
            this.GroupId = GroupId;
        }
    }
}
