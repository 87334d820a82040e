using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio del registro de eventos logisticos (LogisticEventLog)
    /// </summary>
    public class LogisticEventLogRepository : BaseRepository<LogisticEventLog>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public LogisticEventLogRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
