/*
 * Carries a request to add a player to a group: the caller's id and token go to the request base,
 * while PlayerIdToAdd and GroupId name the member and the target group.
 */
using Sellatix.Communication.Services.Friends;
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Groups
{
    public class AddToGroupRequest : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/groups/add";

        public int PlayerIdToAdd { get; set; }

        public int GroupId { get; set; }

        public AddToGroupRequest(int PlayerId, string Token, int PlayerIdToAdd, int GroupId) : base(player_id: PlayerId,
                                                                                                    Token: Token)
        {
            this.PlayerIdToAdd = PlayerIdToAdd;
            this.GroupId = GroupId;
        }
    }
}
