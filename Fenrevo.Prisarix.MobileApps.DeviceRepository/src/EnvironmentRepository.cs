using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de las variables de entorno (EnvironmentVariable)
    /// </summary>
    public class EnvironmentRepository : BaseRepository<EnvironmentVariable>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public EnvironmentRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
