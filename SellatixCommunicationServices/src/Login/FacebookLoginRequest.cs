/*
 * Carries a Facebook login as a POST with an empty base token; a null FacebookId is left out of
 * the JSON.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Login
{
    public class FacebookLoginRequest : BaseRequest
    {
        [JsonIgnore]
        public override string Endpoint => "https://gameapi.example/api/user";

        /// <summary>
        /// The attribute still applies to Method despite the blank line.
        /// </summary>
        [JsonIgnore]

        public override string Method => "POST";

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FacebookId { get; set; }

        public string FacebookToken { get; set; }

        public FacebookLoginRequest() : base(Token: "")
        {
        }
    }
}
