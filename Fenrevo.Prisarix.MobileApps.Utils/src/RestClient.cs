/*
 * Sends JSON requests over one shared HttpClient and returns each response body as T. The four
 * public verbs only choose the HTTP method and whether a body goes out, and all of them go through
 * SendAsync.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.Utils.Interfaces;
using Newtonsoft.Json;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    /// <summary>
    /// Cliente REST con JSON: el cuerpo de cada respuesta se deserializa en T (un texto debe venir como
    /// cadena JSON); una respuesta no exitosa lanza HttpRequestException.
    /// </summary>
    public class RestClient : IRestClient
    {
        /// <summary>
        /// One HttpClient is shared by every request this instance sends.
        /// </summary>
        private readonly HttpClient client = new HttpClient();

        public Task<T> GetAsync<T>(string url)
        {
            return SendAsync<T>(HttpMethod.Get, url, null);
        }

        public Task<T> PostAsync<T>(string url, object payload)
        {
            return SendAsync<T>(HttpMethod.Post, url, payload);
        }

        public Task<T> PutAsync<T>(string url, object payload)
        {
            return SendAsync<T>(HttpMethod.Put, url, payload);
        }

        public Task<T> DeleteAsync<T>(string url)
        {
            return SendAsync<T>(HttpMethod.Delete, url, null);
        }

        private async Task<T> SendAsync<T>(HttpMethod method, string url, object payload)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                // A null payload sends no body, which is how GET and DELETE requests are made.
                if (payload != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                }
                // ConfigureAwait(false) lets the rest run on any thread, because this method
                // touches no UI.
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    // A non-success status throws here, before the body is read, so T is never
                    // built from an error response.
                    response.EnsureSuccessStatusCode();
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<T>(body);
                }
            }
        }
    }
}
