using System.Threading.Tasks;
using Android.App;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper
{
    /// <summary>
    /// Descarga del servicio REST los puntos de control de la ruta (routegram con iconos) y los
    /// guarda en el archivo que el mapa de navegación lee con GeoInfoHelper.GetCheckPointJson.
    /// </summary>
    public class ApiRestHelper
    {
        public Activity SourceActivity { get; private set; }

        private string UserName => SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
        private string UserToken => SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
        private int ApplicationId => SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId, "SessionData");

        public ApiRestHelper(Activity activity)
        {
            SourceActivity = activity;
        }

        /// <summary>
        /// Each call replaces the stored check points with the downloaded ones. Failures reach the
        /// caller.
        /// </summary>
        public async Task LoadCheckPoints()
        {
            string checkPointsJson = await new PrisarixRestServiceClient().LoadCheckPoints(UserName, ApplicationId, UserToken);
            await GeoInfoHelper.SaveCheckPointsJson(SourceActivity, checkPointsJson);
        }
    }
}
