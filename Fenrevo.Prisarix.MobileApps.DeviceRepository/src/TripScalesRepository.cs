using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de las escalas de los viajes (TripScale); las escribe TripInfoRepository
    /// </summary>
    public class TripScalesRepository : BaseRepository<TripScale>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public TripScalesRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
