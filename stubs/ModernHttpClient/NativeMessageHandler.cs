// Stand-in for the ModernHttpClient library: only the members Sellatix calls.
using System.Net.Http;

namespace ModernHttpClient
{
    /// <summary>
    /// The platform HTTP handler; here the runtime's own HttpClientHandler does the work.
    /// </summary>
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
