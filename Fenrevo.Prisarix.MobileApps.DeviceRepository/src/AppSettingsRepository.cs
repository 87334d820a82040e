using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los parametros de la aplicacion (AppSettings)
    /// </summary>
    public class AppSettingsRepository : BaseRepository<AppSettings>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public AppSettingsRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
