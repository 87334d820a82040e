using Fenrevo.Prisarix.MobileApps.DeviceRepository;

namespace Fenrevo.Prisarix.MobileApps.AppFacade
{
    /// <summary>
    /// Sesión guardada por el inicio de sesión en las preferencias "SessionData", para las llamadas
    /// que no la reciben.
    /// </summary>
    internal static class SessionData
    {
        public static string UserName => SharedPreferencesHelper.Get("UserName", DataPersistenceType.SessionData);

        public static string UserToken => SharedPreferencesHelper.Get("UserToken", DataPersistenceType.SessionData);

        public static int ApplicationId => SharedPreferencesHelper.GetInt("ApplicationId", DataPersistenceType.SessionData);
    }
}
