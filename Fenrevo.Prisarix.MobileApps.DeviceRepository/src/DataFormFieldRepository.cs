using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los campos de los formularios (DataFormField)
    /// </summary>
    public class DataFormFieldRepository : BaseRepository<DataFormField>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public DataFormFieldRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
