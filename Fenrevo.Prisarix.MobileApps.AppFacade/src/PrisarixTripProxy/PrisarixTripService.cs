/*
 * Wraps the trip service as blocking SOAP calls. Each method lists its arguments in signature
 * order, passes them to the inherited Invoke under its own name and casts the first element of the
 * returned array. Most operations end with the user name, session token and application id, which
 * the facade mostly takes from SessionData. Reads return either typed arrays and objects whose
 * items use the data contract namespace, or JSON strings that the facade deserializes itself. The
 * save operations that take JSON return a string that is empty on success. SOAP faults arrive as
 * SoapException and connection failures as WebException, and none is caught here.
 */
namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy {
    
    
    /// <summary>
    /// Cliente SOAP del servicio de viajes (IPrisarixTripService), en la forma que escribe wsdl.exe.
    /// Los datos que no tienen tipo en el proxy viajan como JSON.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IPrisarixTripService", Namespace="prisarix")]
    public partial class PrisarixTripService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public PrisarixTripService() {
            // The facade never overrides this address, because it creates a new instance for every
            // call.
            this.Url = "http://routes-api.example/PrisarixTripService.svc";
        }
        
        /// <remarks>Devuelve el token de la sesión; un usuario o clave inválidos dan un SoapException.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/AuthenticateUser", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AuthenticateUser([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int applicationId) {
            // Credentials travel in the SOAP body together with the application id. This is the
            // only operation here that sends no token.
            object[] results = this.Invoke("AuthenticateUser", new object[] {
                        userName,
                        password,
                        applicationId});
            // The facade returns this string unchanged as the login result.
            return ((string)(results[0]));
        }
        
        /// <remarks>Conductor del usuario.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetDriverInfo", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public viewDriver GetDriverInfo([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The array has to follow the parameter order exactly, because Invoke maps values to
            // parameters by position.
            object[] results = this.Invoke("GetDriverInfo", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // Returned as the proxy type; the facade hands it to its callers without mapping.
            return ((viewDriver)(results[0]));
        }
        
        /// <remarks>Módulos que el usuario puede usar.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetUserPermissions", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
        public viewUserPermissions[] GetUserPermissions([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // Invoke finds this operation's SOAP settings by the name string, so renaming the
            // method without changing the string, or the other way round, breaks the call.
            object[] results = this.Invoke("GetUserPermissions", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // The facade copies moduleId, moduleName and controllerName from each item and builds
            // its list immediately.
            return ((viewUserPermissions[])(results[0]));
        }
        
        /// <remarks>Tipos de novedad de viaje con su icono.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetNewsTripEventTypes", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
        public viewEventTypeInfo[] GetNewsTripEventTypes([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            object[] results = this.Invoke("GetNewsTripEventTypes", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // The facade copies the id, name, description and icon name of each item into the
            // app's EventType, lazily on enumeration.
            return ((viewEventTypeInfo[])(results[0]));
        }
        
        /// <remarks>Resumen de conducción del viaje.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetTripSummary", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public viewTripSummary GetTripSummary(int tripId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The trip id comes first. The facade passes its own applicationId argument here
            // rather than the session one.
            object[] results = this.Invoke("GetTripSummary", new object[] {
                        tripId,
                        userName,
                        userToken,
                        applicationId});
            // A nil response becomes null, which the facade maps to a null TripSummary rather than
            // an error.
            return ((viewTripSummary)(results[0]));
        }
        
        /// <remarks>Puntos de la plantilla de ruta, en orden; geoText en WKT "POINT (lon lat)".</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetRouteTemplatePoints", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
        public viewActivePoint[] GetRouteTemplatePoints(int templateId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // Array order matters: the facade keeps the points in the order received when it
            // builds the route.
            object[] results = this.Invoke("GetRouteTemplatePoints", new object[] {
                        templateId,
                        userName,
                        userToken,
                        applicationId});
            // The facade parses each geoText with LocationPoint.Parse and drops the points for
            // which it returns null.
            return ((viewActivePoint[])(results[0]));
        }
        
        /// <remarks>JSON: lista de parámetros de la aplicación.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetAppSettings", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GetAppSettings([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            object[] results = this.Invoke("GetAppSettings", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // Raw text that the facade deserializes into AppSettings; null or empty text gives an
            // empty list there.
            return ((string)(results[0]));
        }
        
        /// <remarks>JSON: lista de tipos de evento logístico.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetLogisticEventTypes", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GetLogisticEventTypes([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            object[] results = this.Invoke("GetLogisticEventTypes", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // The facade deserializes this into LogisticEventType items inside a task, so
            // malformed text faults that task.
            return ((string)(results[0]));
        }
        
        /// <remarks>JSON: formularios que el usuario puede diligenciar.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetUserForms", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GetUserForms([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            object[] results = this.Invoke("GetUserForms", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // The facade deserializes this into UsersPermissionForms items, with the same
            // empty-list handling for null or empty text.
            return ((string)(results[0]));
        }
        
        /// <remarks>JSON: campos del formulario.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetDataFormFields", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GetDataFormFields(int formId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The form id comes before the session arguments.
            object[] results = this.Invoke("GetDataFormFields", new object[] {
                        formId,
                        userName,
                        userToken,
                        applicationId});
            // Deserialized by the facade into DataFormField items inside a task.
            return ((string)(results[0]));
        }
        
        /// <remarks>JSON: lista de valores {Key, Value} del campo.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetFormFieldDataSource", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GetFormFieldDataSource([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string fieldName, int formId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The field name and the form id both come before the session arguments.
            object[] results = this.Invoke("GetFormFieldDataSource", new object[] {
                        fieldName,
                        formId,
                        userName,
                        userToken,
                        applicationId});
            // The facade deserializes this into DropDownListItem values on the calling thread, so
            // errors reach its caller directly.
            return ((string)(results[0]));
        }
        
        /// <remarks>Vacío si el formulario quedó guardado; si no, el mensaje de error.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/SaveFormData", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveFormData([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string jsonFormData, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string partitionKey, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string rowKey, int formId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // Seven values in order: the form JSON, the two keys, the form id and the session
            // arguments. partitionKey and rowKey are both strings, so the compiler would not
            // notice if they were swapped here.
            object[] results = this.Invoke("SaveFormData", new object[] {
                        jsonFormData,
                        partitionKey,
                        rowKey,
                        formId,
                        userName,
                        userToken,
                        applicationId});
            return ((string)(results[0]));
        }
        
        /// <remarks>Vacío si la novedad quedó guardada; si no, el mensaje de error.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/SaveTripNews", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveTripNews([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string tripNewsJson, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The facade serializes a TripNews object into this argument and turns any exception
            // into a returned message.
            object[] results = this.Invoke("SaveTripNews", new object[] {
                        tripNewsJson,
                        userName,
                        userToken,
                        applicationId});
            return ((string)(results[0]));
        }
        
        /// <remarks>Vacío si el evento quedó guardado; si no, el mensaje de error.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/SaveLogisticEventLog", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveLogisticEventLog([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string logisticEventLogJson, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The facade sends a serialized LogisticEventLog here and turns any exception into the
            // returned string, as it does for SaveTripNews.
            object[] results = this.Invoke("SaveLogisticEventLog", new object[] {
                        logisticEventLogJson,
                        userName,
                        userToken,
                        applicationId});
            return ((string)(results[0]));
        }
        
        /// <remarks>Vacío si la jornada quedó guardada; si no, el mensaje de error.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/SaveFormStatusDriver", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveFormStatusDriver([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string driverWorkTimeJson, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // Receives a serialized DriverWorkTime. Unlike the saves wrapped in SaveOrMessage, the
            // facade lets exceptions from this call propagate.
            object[] results = this.Invoke("SaveFormStatusDriver", new object[] {
                        driverWorkTimeJson,
                        userName,
                        userToken,
                        applicationId});
            return ((string)(results[0]));
        }
        
        /// <remarks>JSON: {ActionType, Identification, Comment} de la última jornada del conductor.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/GetFormStatusDriver", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GetFormStatusDriver([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The facade calls this with the user, token and application id it was given rather
            // than the session values.
            object[] results = this.Invoke("GetFormStatusDriver", new object[] {
                        userName,
                        userToken,
                        applicationId});
            // If this call fails, the facade substitutes the same three keys with empty strings,
            // so its callers still get JSON they can parse.
            return ((string)(results[0]));
        }
        
        /// <remarks>Registra la aceptación de la política de datos.</remarks>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prisarix/IPrisarixTripService/SaveHabeasDataAgreementLog", RequestNamespace="prisarix", ResponseNamespace="prisarix", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveHabeasDataAgreementLog([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string deviceId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string userToken, int applicationId) {
            // The device id is the only data argument; the session arguments follow it.
            object[] results = this.Invoke("SaveHabeasDataAgreementLog", new object[] {
                        deviceId,
                        userName,
                        userToken,
                        applicationId});
            // The facade returns this string as it is, without interpreting it.
            return ((string)(results[0]));
        }
    }
}
