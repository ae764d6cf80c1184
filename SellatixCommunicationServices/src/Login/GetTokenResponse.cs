/*
 * Holds the token reply: a typed Error, a record count, and the DataResponse payload kept as a
 * plain string.
 */
using Sellatix.Communication.Services.Groups;
using Newtonsoft.Json;
using System.Net.Http;

namespace Sellatix.Communication.Services.Login
{
    public class GetTokenResponse
    {
        public Error Error { get; set; }

        public int RecordsCount { get; set; }

        public string DataResponse { get; set; }
    }
}
