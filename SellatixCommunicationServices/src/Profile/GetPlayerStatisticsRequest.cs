/*
 * Describes a game request for player profile statistics; the constructor hands player id and
 * token to the base request.
 */
using Sellatix.Communication.Services;

namespace Sellatix.Communication.Services.Profile
{
    public class GetPlayerStatisticsRequest : BasicGameRequest
    {
        public override string Endpoint => "https://predictions.example/api/profile/statistics";
        public GetPlayerStatisticsRequest(int PlayerId, string Token) : base(PlayerId, Token) { }
    }
}
