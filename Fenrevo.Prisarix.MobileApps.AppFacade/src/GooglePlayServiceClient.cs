/*
 * Reads an app's published version from its Play Store details page by downloading the HTML and
 * cutting out the text after fixed markers, and opens the store listing so the user can update.
 * The instance path reuses one HttpClient: GetGooglePlayData fetches the page, and
 * GetGooglePlayAppVersionAsync splits it on the softwareVersion tag, returning an empty string on
 * any miss. The static GetPlayStoreVersion uses its own short-lived client and GetStringInBetween,
 * returning null on any exception and an empty string when the markers are absent.
 * TryUpdateAppPlayStore tries the market: scheme first and falls back to the web page.
 */
using Android.Util;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Fenrevo.Prisarix.MobileApps.AppFacade
{
    public class GooglePlayServiceClient
    {
        /// <summary>
        /// Shared by every call on this instance, so the buffer limit set in the constructor
        /// applies to each page fetched through GetGooglePlayData.
        /// </summary>
        private HttpClient client;
        private static string PLAY_STORE_TAG_RELEASE = @"itemprop=""softwareVersion"">";

        public GooglePlayServiceClient() {
            client = new HttpClient();
            client.MaxResponseContentBufferSize = 256000;
        }

        /// <summary>
        /// Yields the page HTML, or an empty string when the status is not a success or any
        /// exception occurs; the exception message is logged with the package name as the log tag.
        /// </summary>
        private async Task<string> GetGooglePlayData(string packageName) {
            Uri url = new Uri(string.Format(@"https://play.google.com/store/apps/details?id=" + packageName, string.Empty));
            string content = string.Empty;
            try {
                HttpResponseMessage response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode) {
                    content = await response.Content.ReadAsStringAsync();
                }
            } catch (Exception ex) {
                Log.Error(packageName, ex.Message);
            }

            return content;
        }
        
        public async Task<string> GetGooglePlayAppVersionAsync(string packageName) {
            string content = await GetGooglePlayData(packageName);
            string google_play_version = string.Empty;
            if (content.Contains("softwareVersion")) {
                // Example: content ending in itemprop="softwareVersion"> 1.2.3 </div> splits into
                // two pieces; the second piece cut at its first '<' is " 1.2.3 ", trimmed to
                // "1.2.3".
                string[] splitResultados = content.Split(new string[] { PLAY_STORE_TAG_RELEASE }, StringSplitOptions.None);
                // If "softwareVersion" appears but never in this exact tag form, the split gives
                // one piece and the result stays empty.
                if (splitResultados.Length > 1) {
                    splitResultados = splitResultados[1].Split('<');
                    google_play_version = splitResultados[0].Trim();
                }
            }

            return google_play_version;
        }

        public static async Task<string> GetPlayStoreVersion(string packageName) {
            string valor_buscado = string.Empty;
            try {
                // This throw is caught by the method's own catch, so a null or empty package name
                // yields null like any other failure.
                if (string.IsNullOrEmpty(packageName)) {
                    throw new ArgumentNullException("El nombre del paquete no puede estar vacio", nameof(packageName));
                }

                string url_google_play = string.Format("https://play.google.com/store/apps/details?id={0}", packageName);
                using (var httpClient = new HttpClient()) {
                    // A request that exceeds six seconds throws, which the catch below turns into
                    // null.
                    httpClient.Timeout = TimeSpan.FromSeconds(6);
                    string htmlDocumentString = httpClient.GetStringAsync(url_google_play).Result;
                    string beginString = @"<div class=""BgcNfc"">Current Version</div><span class=""htlgb""><div class=""IQ1z0d""><span class=""htlgb"">";
                    string endString = @"</span>";
                    // Both flags are false, so only the text strictly between the two markers is
                    // returned.
                    valor_buscado = await GetStringInBetween(beginString, endString, htmlDocumentString, false, false);
                }
            } catch (Exception) {
                //Cualquier excepcion se interpreta como que no tengo ese nombre de paquete en el market.
                valor_buscado = null;
            }

            return valor_buscado;
        }

        public static void TryUpdateAppPlayStore(Android.Content.Context context, string packageName) {
            const string UPDATE_APP_URL_FORMAT = "market://details?id={0}";
            const string UPDATE_APP_URL_FORMAT_BROWSER = "http://play.google.com/store/apps/details?id={0}";
            try {
                string url_app = string.Format(UPDATE_APP_URL_FORMAT, packageName);
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(url_app));
                // NewTask lets the activity start even when the given context is not an Activity.
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);
                context.StartActivity(intent);
            } catch (Android.Content.ActivityNotFoundException) {
                //Some devices has not the Google Play installed, we open the Google Play with the browser.
                string url_app = string.Format(UPDATE_APP_URL_FORMAT_BROWSER, packageName);
                // Same intent built from the web URL, opened by whatever app handles it.
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(url_app));
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);
                context.StartActivity(intent);
            }
        }

        /// <summary>
        /// Works only on the first occurrence of each marker, searching for the end marker after
        /// the begin marker. Example with begin "[" and end "]" on "a[xy]b": indexStart 1,
        /// remainder "xy]b", indexEnd 2, result "xy"; includeEnd makes indexEnd 3 and gives "xy]";
        /// includeBegin keeps the "[" in the remainder. A missing marker returns an empty string.
        /// </summary>
        public static async Task<string> GetStringInBetween(string beginString, string endString, string sourceString, bool includeBegin, bool includeEnd) {
            string retval = string.Empty;
            int indexStart = sourceString.IndexOf(beginString);
            if (indexStart != -1) {
                //do if you are looking for it to include the start delimiter
                if (includeBegin)
                    indexStart -= beginString.Length;
                sourceString = sourceString.Substring(indexStart + beginString.Length);
                int indexEnd = sourceString.IndexOf(endString);
                if (indexEnd != -1) {
                    //do if you are looking for it to include the end delimiter
                    if (includeEnd)
                        indexEnd += endString.Length;
                    retval = sourceString.Substring(0, indexEnd);
                }
            }
            return retval;
        }
    }
}
