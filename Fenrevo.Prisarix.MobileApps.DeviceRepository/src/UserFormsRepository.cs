using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio de los formularios permitidos al usuario (UsersPermissionForms)
    /// </summary>
    public class UserFormsRepository : BaseRepository<UsersPermissionForms>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="dataBaseFilePath">ruta de la base de datos</param>
        public UserFormsRepository(string dataBaseFilePath) : base(dataBaseFilePath)
        {
        }
    }
}
