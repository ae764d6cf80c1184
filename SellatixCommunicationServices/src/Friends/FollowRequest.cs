/*
 * Carries a follow call: the acting player's id and token go to the request base, while Following
 * holds the id of the player to follow.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Friends
{
    public class FollowRequest : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/follow";

        public int Following { get; set; }

        public FollowRequest(int PlayerId, string Token, int Following) : base(player_id: PlayerId,
                                                                                Token: Token)
        {
            this.Following = Following;
        }

    }
}
