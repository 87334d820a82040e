using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los viajes (TripInfo) con sus escalas (TripScale); al borrar un viaje la base borra sus escalas.
    /// </summary>
    public class TripInfoRepository : BaseRepository<TripInfo>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public TripInfoRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }

        /// <summary>
        /// Retorna el viaje con sus escalas; null si no existe.
        /// </summary>
        public TripInfo GetWithScales(int tripId)
        {
            using (var context = this.CreateContext())
            {
                return context.TripInfo.Include(x => x.TripScales).FirstOrDefault(x => x.TripId == tripId);
            }
        }

        /// <summary>
        /// Reemplaza los viajes guardados y sus escalas por los recibidos.
        /// </summary>
        public void CreateWithScales(IEnumerable<TripInfo> trips)
        {
            DeleteAll();
            InsertRange(trips);
        }

        /// <summary>
        /// Elimina todos los viajes y sus escalas.
        /// </summary>
        public void ClearWhitScales()
        {
            Clear();
        }

        /// <summary>
        /// Elimina todos los viajes y sus escalas.
        /// </summary>
        public void DeleteAll()
        {
            Clear();
        }

        /// <summary>
        /// Inserta los viajes con sus escalas.
        /// </summary>
        public void InsertRange(IEnumerable<TripInfo> trips)
        {
            Create(trips.ToList());
        }
    }
}
