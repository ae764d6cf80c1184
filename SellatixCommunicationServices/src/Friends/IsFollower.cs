/*
 * Carries an is-follower query: the acting player's id and token go to the request base, and
 * FollowId names the other player to check.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Friends
{
    public class IsFollower : BasicGameRequest
    {
        public override string Endpoint => "https://gameapi.example/api/isfollower";

        public int FollowId { get; set; }

        public IsFollower(int PlayerId, string Token, int FollowId) : base(player_id: PlayerId,
                                                                                Token: Token)
        {
            this.FollowId = FollowId;
        }
    }
}
