namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Nombres de los almacenes de preferencias compartidas.
    /// </summary>
    public static class DataPersistenceType
    {
        public const string SessionData = "SessionData";
    }
}
