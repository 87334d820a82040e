namespace Fenrevo.Prisarix.MobileApps.AppFacade
{
    /// <summary>
    /// Respuesta de la consulta GetPassengerInfoByUser: el identificador del inicio de sesión del usuario.
    /// </summary>
    public class TripPassengerInfoResponse
    {
        public int IdLogIn { get; set; }
    }
}
