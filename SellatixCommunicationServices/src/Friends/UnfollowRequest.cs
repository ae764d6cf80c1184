/*
 * Carries an unfollow call shaped like the follow request: player id and token pass to the base,
 * and Following holds the player to drop.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Friends
{
    public class UnfollowRequest : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/unfollow";

        public int Following { get; set; }

        public UnfollowRequest(int PlayerId, string Token, int Following) : base(player_id: PlayerId,
                                                                                Token: Token)
        {
            this.Following = Following;
        }
    }
}
