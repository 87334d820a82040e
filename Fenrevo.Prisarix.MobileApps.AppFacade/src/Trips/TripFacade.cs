using System;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy;

namespace Fenrevo.Prisarix.MobileApps.AppFacade.Trips
{
    /// <summary>
    /// Envío de formularios al servicio de viajes con la sesión guardada.
    /// </summary>
    public class TripFacade
    {
        /// <summary>
        /// Retorna vacío si el servidor guardó el formulario; si no, el mensaje de error (nunca lanza
        /// excepción, para que el envío de los demás registros continúe).
        /// </summary>
        public string SaveFormData(string jsonFormData, string partitionKey, string rowKey, int formId, int applicationId)
        {
            try
            {
                return new PrisarixTripService().SaveFormData(jsonFormData, partitionKey, rowKey, formId, SessionData.UserName, SessionData.UserToken, applicationId);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
