/*
 * Describes a game request for the betting API, adding only a fixed endpoint URL to the inherited
 * request.
 */
using Sellatix.Communication.Services;

namespace Sellatix.Communication.Services.Fantabetting
{
    public class GetFantabettingRequest : BasicGameRequest
    {
        public override string Endpoint => "https://predictions.example/api/betting";
        /// <summary>
        /// Player id and token go unchanged to the base constructor.
        /// </summary>
        public GetFantabettingRequest(int PlayerId, string Token) : base(PlayerId, Token) { }
    }
}
