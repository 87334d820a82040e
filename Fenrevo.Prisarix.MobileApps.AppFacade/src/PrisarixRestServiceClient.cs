/*
 * Fetches the routegram-with-icons JSON for a user, application and token from the query service
 * through RestClient, returning the raw response text and logging how many seconds the call took.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.AppFacade
{
    public class PrisarixRestServiceClient
    {
        internal const string PRISARIX_SERVICE = "http://routes-api.example/";
        private const string PRISARIX_SERVICE_STG = "http://routes-api-stg.example/";
        internal const string QUERY_SERVICE = "PrisarixQueryService.svc/rest/";

        public async Task<string> LoadCheckPoints(string userName, int applicationId, string userToken) {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            
            RestClient client = new RestClient();
            // Example: base address, service path, then the operation with its three query values
            // inserted as given.
            var url = string.Format("{0}{1}GetRoutegramWithIcons?userName={2}&applicationId={3}&userToken={4}",
                PRISARIX_SERVICE, QUERY_SERVICE, userName, applicationId, userToken);
            string checkPointsJson = await client.GetAsync<string>(url);
            
            sw.Stop();
            // Covers client creation plus the request; logged under the "Routegram" tag.
            double t = sw.Elapsed.TotalSeconds;
            Android.Util.Log.Debug("Routegram", string.Format("GetCheckPoints {0}", t));

            return checkPointsJson;
        }
    }
}
