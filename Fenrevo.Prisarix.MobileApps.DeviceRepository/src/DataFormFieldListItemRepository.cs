using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los valores de las listas de los campos de formulario (DataFormFieldListItem)
    /// </summary>
    public class DataFormFieldListItemRepository : BaseRepository<DataFormFieldListItem>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public DataFormFieldListItemRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }

        /// <summary>
        /// Valores de la lista del campo.
        /// </summary>
        public IEnumerable<DataFormFieldListItem> GetFormFieldDataSource(int fieldId)
        {
            using (var context = this.CreateContext())
            {
                return Search(x => x.FieldId == fieldId, context).ToList();
            }
        }

        /// <summary>
        /// Valores de la lista del campo como items de lista desplegable (Key = ListItemId, Value = ListItemText).
        /// </summary>
        public IEnumerable<DropDownListItem> GetFormFieldDataSourceListItems(int fieldId)
        {
            return GetFormFieldDataSource(fieldId).Select(x => new DropDownListItem { Key = x.ListItemId, Value = x.ListItemText }).ToList();
        }

        /// <summary>
        /// Valor de la lista del campo; null si no existe.
        /// </summary>
        public DataFormFieldListItem GetFormFieldListItemById(int fieldId, int listItemId)
        {
            return Find(fieldId, listItemId);
        }
    }
}
