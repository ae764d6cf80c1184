// Stand-in for the Xamarin.Auth library (OAuth2Request, Response): only the members Sellatix calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    /// <summary>
    /// An HTTP request signed with the account's OAuth2 access token: the parameters and the
    /// access_token go into the query string.
    /// </summary>
    public class OAuth2Request
    {
        private readonly string _method;
        private readonly Uri _url;
        private readonly IDictionary<string, string> _parameters;
        private readonly Account _account;

        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
        {
            _method = method;
            _url = url;
            _parameters = parameters;
            _account = account;
        }

        public async Task<Response> GetResponseAsync()
        {
            var query = new List<string>();
            if (_parameters != null)
            {
                foreach (var pair in _parameters)
                {
                    // Parameters always go into the query string, whatever the method.
                    // Xamarin.Auth sends them as a form body on POST.
                    query.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value));
                }
            }
            string token;
            if (_account != null && _account.Properties.TryGetValue("access_token", out token))
            {
                query.Add("access_token=" + Uri.EscapeDataString(token));
            }

            var builder = new UriBuilder(_url);
            if (query.Count > 0)
            {
                var existing = builder.Query.TrimStart('?');
                builder.Query = (existing.Length > 0 ? existing + "&" : "") + string.Join("&", query);
            }

            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(new HttpMethod(_method), builder.Uri))
            using (var response = await client.SendAsync(request).ConfigureAwait(false))
            {
                return new Response(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
        }
    }

    public class Response
    {
        private readonly string _text;

        internal Response(string text)
        {
            _text = text;
        }

        public string GetResponseText()
        {
            return _text;
        }
    }
}
