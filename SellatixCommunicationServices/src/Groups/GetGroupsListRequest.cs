/*
 * Describes a game request for the groups list, passing player id and token straight to the base
 * request.
 */
using Sellatix.Communication.Services;

namespace Sellatix.Communication.Services.Groups
{
    public class GetGroupsListRequest : BasicGameRequest
    {
        public override string Endpoint => "https://predictions.example/api/groups";
        public GetGroupsListRequest(int PlayerId, string Token) : base(PlayerId, Token) { }
    }
}
