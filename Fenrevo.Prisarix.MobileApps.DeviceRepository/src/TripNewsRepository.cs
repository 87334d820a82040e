using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de las novedades de viaje (TripNews)
    /// </summary>
    public class TripNewsRepository : BaseRepository<TripNews>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public TripNewsRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
