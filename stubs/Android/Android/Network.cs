// Stand-in for the Android platform: not a rebuilt Android, just enough for Sellatix's Droid code to run.
// The one HTTP client the stand-in's web view, image loader and Device.GetStreamAsync fetch with.
using System;
using System.Net.Http;

namespace Android
{
    internal static class Network
    {
        public static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    }
}
