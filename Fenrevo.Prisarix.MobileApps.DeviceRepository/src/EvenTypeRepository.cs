using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los tipos de novedad de viaje (EventType)
    /// </summary>
    public class EvenTypeRepository : BaseRepository<EventType>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public EvenTypeRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
