// Stand-in for the Xamarin.Auth library (OAuth2Authenticator): only the members Sellatix calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    /// <summary>
    /// The sign-in service. There is no browser on this host: when the platform presents the
    /// authenticator, the sign-in page address is printed and the sign-in ends as cancelled by the
    /// user (Completed with IsAuthenticated false).
    /// </summary>
    public class OAuth2Authenticator
    {
        private readonly string _clientId;
        private readonly string _scope;
        private readonly Uri _authorizeUrl;
        private readonly Uri _redirectUrl;

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl,
            Func<IDictionary<string, string>, Task<string>> getUsernameAsync = null)
        {
            _clientId = clientId;
            _scope = scope;
            _authorizeUrl = authorizeUrl;
            _redirectUrl = redirectUrl;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        /// <summary>
        /// Called by the platform host to show the sign-in page.
        /// </summary>
        public void Present()
        {
            Console.WriteLine("[ACCESSO] " + _authorizeUrl
                + "?client_id=" + Uri.EscapeDataString(_clientId)
                + "&redirect_uri=" + Uri.EscapeDataString(_redirectUrl.AbsoluteUri)
                + "&response_type=token"
                + "&scope=" + Uri.EscapeDataString(_scope));
            Console.WriteLine("[ACCESSO] annullato");
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
        }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated
        {
            get { return Account != null; }
        }

        public Account Account { get; }
    }
}
