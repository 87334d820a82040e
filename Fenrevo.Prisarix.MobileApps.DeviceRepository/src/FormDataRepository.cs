using System;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los formularios guardados para enviar (FormDataInfo)
    /// </summary>
    public class FormDataRepository : BaseRepository<FormDataInfo>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public FormDataRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }

        /// <summary>
        /// Guarda el formulario si ningun registro guardado cumple <paramref name="exists"/>.
        /// </summary>
        /// <returns>Verdadero si se guardo.</returns>
        public bool SaveIfNotExist(FormDataInfo item, Func<FormDataInfo, bool> exists)
        {
            if (GetAll().Any(exists))
            {
                return false;
            }
            Create(item);
            return true;
        }
    }
}
