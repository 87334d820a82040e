/*
 * Wraps the monitoring service as blocking SOAP calls. Each method puts its arguments in an array
 * in signature order and passes them to the inherited Invoke. Invoke posts a document/literal
 * wrapped request in the prisarix namespace to Url, using the SOAPAction named in the method's
 * attribute. The method then casts the first element of the returned array to its own return type.
 * PrisarixServiceClient creates a new instance for every call, so every request goes to the
 * address set in the constructor. Nothing here catches errors, so SOAP faults reach callers as
 * SoapException and transport failures as WebException.
 */
namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy {
    
    
    /// <summary>
    /// Cliente SOAP del servicio de monitoreo (IPrisarixMonitoringService), en la forma que escribe wsdl.exe.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IPrisarixMonitoringService", Namespace="prisarix")]
    public partial class PrisarixMonitoringService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public PrisarixMonitoringService() {
            // Default endpoint of every instance. The facade never changes Url, so this value
            // alone decides which server the monitoring calls reach.
            this.Url = "http://routes-api.example/PrisarixMonitoringService.svc";
        }
        
        /// <remarks>Viajes del conductor con salida programada entre las dos fechas, con sus escalas.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixMonitoringService/GetTripsByUser", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Trips GetTripsByUser([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, System.DateTime initialDate, System.DateTime finalDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The array order must match the parameter list, because Invoke serializes the values
            // by position against this method's parameters. The name string must equal the method
            // name, because Invoke looks up the method's SOAP settings by that name.
            object[] results = this.Invoke("GetTripsByUser", new object[] {
                        userName,
                        initialDate,
                        finalDate,
                        userToken,
                        applicationId});
            // The operation's return value is at index 0. Because the return element is nullable,
            // a nil element in the response arrives here as null.
            return ((Trips)(results[0]));
        }
        
        /// <remarks>Configuración de rastreo del vehículo; nulo si no existe.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixMonitoringService/GetVehicleSettings", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public viewVehicleInfoGPSMobile GetVehicleSettings(int vehicleId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // Only the vehicle id, token and application id are sent. This operation takes no user
            // name.
            object[] results = this.Invoke("GetVehicleSettings", new object[] {
                        vehicleId,
                        userToken,
                        applicationId});
            // A null result here is what the facade's GetVehicleSettings turns into a null
            // VehicleSettings.
            return ((viewVehicleInfoGPSMobile)(results[0]));
        }
        
        /// <remarks>Eventos del modelo de módem.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixMonitoringService/GetEventTypeModemModelId", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
        public viewModemModelEventMapping[] GetEventTypeModemModelId(int modemModelId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // Array items are read in the data contract namespace given by the XmlArrayItem
            // attribute. Items sent in any other namespace would not be deserialized into the
            // array.
            object[] results = this.Invoke("GetEventTypeModemModelId", new object[] {
                        modemModelId,
                        userToken,
                        applicationId});
            // The facade projects this array lazily with Select, so its elements are copied only
            // when the caller enumerates the result.
            return ((viewModemModelEventMapping[])(results[0]));
        }
        
        /// <remarks>Vacío si el dispositivo quedó asociado al vehículo; si no, el mensaje de error.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixMonitoringService/RegisterMobileDeviceInfo", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RegisterMobileDeviceInfo([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string imei, int vehicleId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The IMEI and user name are nullable elements, so a null value is sent as xsi:nil
            // instead of being left out of the request.
            object[] results = this.Invoke("RegisterMobileDeviceInfo", new object[] {
                        imei,
                        vehicleId,
                        userName,
                        userToken,
                        applicationId});
            // The facade passes this text to its caller unchanged: empty on success, otherwise the
            // error message.
            return ((string)(results[0]));
        }
        
        /// <remarks>0 si la trama quedó guardada; -1 si no.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixMonitoringService/SaveTracking", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SaveTracking([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string locationFrameJson, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The frame arrives as JSON text already serialized by the facade, so this method
            // depends on none of the frame's fields.
            object[] results = this.Invoke("SaveTracking", new object[] {
                        locationFrameJson,
                        userToken,
                        applicationId});
            // The int is unboxed from the response and returned unchanged by the facade's
            // SaveTracking as the tracking status.
            return ((int)(results[0]));
        }
    }
}
