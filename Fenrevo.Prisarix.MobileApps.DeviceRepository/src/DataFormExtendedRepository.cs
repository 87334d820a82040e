using System;
using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de las variables adicionales de los formularios (DataFormExtendedInfo)
    /// </summary>
    public class DataFormExtendedRepository : BaseRepository<DataFormExtendedInfo>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public DataFormExtendedRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }

        /// <summary>
        /// Actualiza la variable del formulario, o la crea si no existe.
        /// </summary>
        /// <returns>Vacio si se guardo; si no, el mensaje del error.</returns>
        public string TryUpdate(DataFormExtendedInfo item)
        {
            try
            {
                Save(new[] { item });
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
