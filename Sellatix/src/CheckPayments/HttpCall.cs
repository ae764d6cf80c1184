/*
 * Fetches a JSON document over HTTP and reads the block flag of its first app entry. When that
 * flag is set, it replaces the application's main page with an Error page that shows the entry's
 * image. IsActive calls Execute and returns the flag, and any failure along the way yields false.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Sellatix;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CheckPayments
{
    public class HttpCall
    {
        private string url = "https://quarkbackend.com/getfile/sample-team/appaccess";
        public class App
        {
            public string nome { get; set; }
            public bool active_block { get; set; }
            public string image { get; set; }
        }

        public class InfoApps
        {
            public List<App> apps { get; set; }
        }

        public async Task<bool> IsActive()
        {
            bool retval = false;
            try
            { 
                var apps = await Execute();

                if (apps != null)
                {
                    // Only the first entry is read; an empty or missing list throws here, which
                    // the catch turns into false.
                    retval = apps.apps[0].active_block;
                    if (retval == true)
                    {
                        // The page swap is posted to the UI thread because, after the await, this
                        // code may be running on another thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage = new Error(apps.apps[0]);
                        });
                    }

                }

            }
            catch (Exception e)
            {

            }
            return retval;
        }


        private async Task<InfoApps> Execute()
        {
            try
            {
                InfoApps jsonResponse = null;
                using (var client = new HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    // A non-success status makes EnsureSuccessStatusCode throw, and the catch
                    // below turns that into null.
                    if (response.EnsureSuccessStatusCode().IsSuccessStatusCode)
                    {
                        string res = await response.Content.ReadAsStringAsync();
                        jsonResponse = JsonConvert.DeserializeObject<InfoApps>(res);
                    }

                    return jsonResponse;
                }
            }
            catch (Exception e)
            {
                // Network, HTTP and JSON errors all end here as null, which IsActive treats as not
                // blocked.
                return null;
            }

        }

    }




}
