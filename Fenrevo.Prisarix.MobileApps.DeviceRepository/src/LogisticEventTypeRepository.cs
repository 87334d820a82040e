using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los tipos de evento logistico (LogisticEventType)
    /// </summary>
    public class LogisticEventTypeRepository : BaseRepository<LogisticEventType>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public LogisticEventTypeRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
