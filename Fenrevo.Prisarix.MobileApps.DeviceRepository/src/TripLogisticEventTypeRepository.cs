using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los eventos logisticos de cada viaje (TripLogisticEventType)
    /// </summary>
    public class TripLogisticEventTypeRepository : BaseRepository<TripLogisticEventType>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public TripLogisticEventTypeRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
