/*
 * Carries a username and password login as a POST with an empty base token.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Login
{
    public class PlainLoginRequest : BaseRequest
    {
        [JsonIgnore]

        public override string Endpoint => "https://gameapi.example/api/user";
        [JsonIgnore]
        public override string Method => "POST";

        /// <summary>
        /// A null Username or Password is left out of the JSON rather than written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        public PlainLoginRequest() : base(Token: "")
        {
        }
    }
}
