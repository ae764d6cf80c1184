/*
 * Carries a token request for one player as a POST, with an empty base token.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Login
{
    public class GetTokenRequest : BaseRequest
    {
        public override string Endpoint => "https://gameapi.example/api/gettoken";

        public override string Method => "POST";
        public int PlayerId { get; set; }
        /// <summary>
        /// Set from Config.AppType as each instance is built, before the constructor body runs.
        /// </summary>
        public string AppType { get; set; } = Config.AppType;
        public int SiteId { get; } = 1;
        public int Skip { get; }
        public int Take { get; } = 1;

        public GetTokenRequest(int PlayerId) : base(Token: "")
        {
            this.PlayerId = PlayerId;
        }
    }
}
