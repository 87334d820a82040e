namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy {
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="prisarix")]
    public class Trip {
        
        private int tripIdField;
        
        private bool tripIdFieldSpecified;
        
        private string tripDisplayNameField;
        
        private string externalCodeField;
        
        private string programmedDepartureTimeField;
        
        private string programmedArrivalTimeField;
        
        private int fleetIdField;
        
        private bool fleetIdFieldSpecified;
        
        private string fleetNameField;
        
        private int departurePointIdField;
        
        private bool departurePointIdFieldSpecified;
        
        private string departurePointNameField;
        
        private int arrivalPointIdField;
        
        private bool arrivalPointIdFieldSpecified;
        
        private string arrivalPointNameField;
        
        private System.Nullable<int> vehicleIdField;
        
        private bool vehicleIdFieldSpecified;
        
        private string vehicleNameField;
        
        private System.Nullable<int> driverIdField;
        
        private bool driverIdFieldSpecified;
        
        private string driverIdentificationField;
        
        private string driverFullNameField;
        
        private int operatingStatusIdField;
        
        private bool operatingStatusIdFieldSpecified;
        
        private string operatingStatusNameField;
        
        private int executingStatusIdField;
        
        private bool executingStatusIdFieldSpecified;
        
        private string executingStatusNameField;
        
        private int tripRouteTemplateIdField;
        
        private bool tripRouteTemplateIdFieldSpecified;
        
        private string tripRouteTemplateNameField;
        
        private System.Nullable<double> traveledDistanceField;
        
        private bool traveledDistanceFieldSpecified;
        
        private System.Nullable<double> averageSpeedField;
        
        private bool averageSpeedFieldSpecified;
        
        private System.Nullable<int> ignitionTimeField;
        
        private bool ignitionTimeFieldSpecified;
        
        private System.Nullable<int> movingTimeField;
        
        private bool movingTimeFieldSpecified;
        
        private System.Nullable<int> speedingsField;
        
        private bool speedingsFieldSpecified;
        
        private System.Nullable<int> abruptBrakingsField;
        
        private bool abruptBrakingsFieldSpecified;
        
        private System.Nullable<int> abruptAccelerationsField;
        
        private bool abruptAccelerationsFieldSpecified;
        
        private System.Nullable<int> idleLogsField;
        
        private bool idleLogsFieldSpecified;
        
        private int tripTypeIdField;
        
        private bool tripTypeIdFieldSpecified;
        
        private string tripTypeNameField;
        
        private System.Nullable<int> operationTypeIdField;
        
        private bool operationTypeIdFieldSpecified;
        
        private string operationTypeNameField;
        
        private System.Nullable<int> timespanMinutesField;
        
        private bool timespanMinutesFieldSpecified;
        
        private string tripExtendedInfoField;
        
        private string companyNameField;
        
        private string templateGroupNameField;
        
        private System.Nullable<int> estimatedArrivalTimeSpanField;
        
        private bool estimatedArrivalTimeSpanFieldSpecified;
        
        private string realDepartureTimeField;
        
        private string realArrivalTimeField;
        
        private string saveDateField;
        
        private string timestampField;
        
        private string commentTripField;
        
        private string auxiliaryVehicleField;
        
        private string starOdometerField;
        
        private string endOdometerField;
        
        private string deviceIdField;
        
        private bool isGpsMobileVehicleField;

        private bool isGpsMobileVehicleFieldSpecified;
        
        private System.Nullable<int> productIdField;
        
        private bool productIdFieldSpecified;
        
        private string productNameField;
        
        private string estimatedArrivalTimeField;
        
        private string difProgrammedEstimatedDateTimeField;
        
        private TripScale[] scalesField;
        
        public int TripId {
            get {
                return this.tripIdField;
            }
            set {
                this.tripIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TripIdSpecified {
            get {
                return this.tripIdFieldSpecified;
            }
            set {
                this.tripIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripDisplayName {
            get {
                return this.tripDisplayNameField;
            }
            set {
                this.tripDisplayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ExternalCode {
            get {
                return this.externalCodeField;
            }
            set {
                this.externalCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ProgrammedDepartureTime {
            get {
                return this.programmedDepartureTimeField;
            }
            set {
                this.programmedDepartureTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ProgrammedArrivalTime {
            get {
                return this.programmedArrivalTimeField;
            }
            set {
                this.programmedArrivalTimeField = value;
            }
        }
        
        public int FleetId {
            get {
                return this.fleetIdField;
            }
            set {
                this.fleetIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FleetIdSpecified {
            get {
                return this.fleetIdFieldSpecified;
            }
            set {
                this.fleetIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FleetName {
            get {
                return this.fleetNameField;
            }
            set {
                this.fleetNameField = value;
            }
        }
        
        public int DeparturePointId {
            get {
                return this.departurePointIdField;
            }
            set {
                this.departurePointIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeparturePointIdSpecified {
            get {
                return this.departurePointIdFieldSpecified;
            }
            set {
                this.departurePointIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DeparturePointName {
            get {
                return this.departurePointNameField;
            }
            set {
                this.departurePointNameField = value;
            }
        }
        
        public int ArrivalPointId {
            get {
                return this.arrivalPointIdField;
            }
            set {
                this.arrivalPointIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArrivalPointIdSpecified {
            get {
                return this.arrivalPointIdFieldSpecified;
            }
            set {
                this.arrivalPointIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrivalPointName {
            get {
                return this.arrivalPointNameField;
            }
            set {
                this.arrivalPointNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> VehicleId {
            get {
                return this.vehicleIdField;
            }
            set {
                this.vehicleIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VehicleIdSpecified {
            get {
                return this.vehicleIdFieldSpecified;
            }
            set {
                this.vehicleIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VehicleName {
            get {
                return this.vehicleNameField;
            }
            set {
                this.vehicleNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DriverId {
            get {
                return this.driverIdField;
            }
            set {
                this.driverIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DriverIdSpecified {
            get {
                return this.driverIdFieldSpecified;
            }
            set {
                this.driverIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DriverIdentification {
            get {
                return this.driverIdentificationField;
            }
            set {
                this.driverIdentificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DriverFullName {
            get {
                return this.driverFullNameField;
            }
            set {
                this.driverFullNameField = value;
            }
        }
        
        public int OperatingStatusId {
            get {
                return this.operatingStatusIdField;
            }
            set {
                this.operatingStatusIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperatingStatusIdSpecified {
            get {
                return this.operatingStatusIdFieldSpecified;
            }
            set {
                this.operatingStatusIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OperatingStatusName {
            get {
                return this.operatingStatusNameField;
            }
            set {
                this.operatingStatusNameField = value;
            }
        }
        
        public int ExecutingStatusId {
            get {
                return this.executingStatusIdField;
            }
            set {
                this.executingStatusIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExecutingStatusIdSpecified {
            get {
                return this.executingStatusIdFieldSpecified;
            }
            set {
                this.executingStatusIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ExecutingStatusName {
            get {
                return this.executingStatusNameField;
            }
            set {
                this.executingStatusNameField = value;
            }
        }
        
        public int TripRouteTemplateId {
            get {
                return this.tripRouteTemplateIdField;
            }
            set {
                this.tripRouteTemplateIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TripRouteTemplateIdSpecified {
            get {
                return this.tripRouteTemplateIdFieldSpecified;
            }
            set {
                this.tripRouteTemplateIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripRouteTemplateName {
            get {
                return this.tripRouteTemplateNameField;
            }
            set {
                this.tripRouteTemplateNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> TraveledDistance {
            get {
                return this.traveledDistanceField;
            }
            set {
                this.traveledDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TraveledDistanceSpecified {
            get {
                return this.traveledDistanceFieldSpecified;
            }
            set {
                this.traveledDistanceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> AverageSpeed {
            get {
                return this.averageSpeedField;
            }
            set {
                this.averageSpeedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AverageSpeedSpecified {
            get {
                return this.averageSpeedFieldSpecified;
            }
            set {
                this.averageSpeedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> IgnitionTime {
            get {
                return this.ignitionTimeField;
            }
            set {
                this.ignitionTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IgnitionTimeSpecified {
            get {
                return this.ignitionTimeFieldSpecified;
            }
            set {
                this.ignitionTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MovingTime {
            get {
                return this.movingTimeField;
            }
            set {
                this.movingTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MovingTimeSpecified {
            get {
                return this.movingTimeFieldSpecified;
            }
            set {
                this.movingTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Speedings {
            get {
                return this.speedingsField;
            }
            set {
                this.speedingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpeedingsSpecified {
            get {
                return this.speedingsFieldSpecified;
            }
            set {
                this.speedingsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> AbruptBrakings {
            get {
                return this.abruptBrakingsField;
            }
            set {
                this.abruptBrakingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AbruptBrakingsSpecified {
            get {
                return this.abruptBrakingsFieldSpecified;
            }
            set {
                this.abruptBrakingsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> AbruptAccelerations {
            get {
                return this.abruptAccelerationsField;
            }
            set {
                this.abruptAccelerationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AbruptAccelerationsSpecified {
            get {
                return this.abruptAccelerationsFieldSpecified;
            }
            set {
                this.abruptAccelerationsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> IdleLogs {
            get {
                return this.idleLogsField;
            }
            set {
                this.idleLogsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdleLogsSpecified {
            get {
                return this.idleLogsFieldSpecified;
            }
            set {
                this.idleLogsFieldSpecified = value;
            }
        }
        
        public int TripTypeId {
            get {
                return this.tripTypeIdField;
            }
            set {
                this.tripTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TripTypeIdSpecified {
            get {
                return this.tripTypeIdFieldSpecified;
            }
            set {
                this.tripTypeIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripTypeName {
            get {
                return this.tripTypeNameField;
            }
            set {
                this.tripTypeNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> OperationTypeId
        {
            get
            {
                return this.operationTypeIdField;
            }
            set
            {
                this.operationTypeIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperationTypeIdSpecified
        {
            get
            {
                return this.operationTypeIdFieldSpecified;
            }
            set
            {
                this.operationTypeIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string OperationTypeName
        {
            get
            {
                return this.operationTypeNameField;
            }
            set
            {
                this.operationTypeNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> TimespanMinutes {
            get {
                return this.timespanMinutesField;
            }
            set {
                this.timespanMinutesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimespanMinutesSpecified {
            get {
                return this.timespanMinutesFieldSpecified;
            }
            set {
                this.timespanMinutesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripExtendedInfo {
            get {
                return this.tripExtendedInfoField;
            }
            set {
                this.tripExtendedInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TemplateGroupName {
            get {
                return this.templateGroupNameField;
            }
            set {
                this.templateGroupNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> EstimatedArrivalTimeSpan {
            get {
                return this.estimatedArrivalTimeSpanField;
            }
            set {
                this.estimatedArrivalTimeSpanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EstimatedArrivalTimeSpanSpecified {
            get {
                return this.estimatedArrivalTimeSpanFieldSpecified;
            }
            set {
                this.estimatedArrivalTimeSpanFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RealDepartureTime {
            get {
                return this.realDepartureTimeField;
            }
            set {
                this.realDepartureTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RealArrivalTime {
            get {
                return this.realArrivalTimeField;
            }
            set {
                this.realArrivalTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveDate {
            get {
                return this.saveDateField;
            }
            set {
                this.saveDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CommentTrip {
            get {
                return this.commentTripField;
            }
            set {
                this.commentTripField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AuxiliaryVehicle {
            get {
                return this.auxiliaryVehicleField;
            }
            set {
                this.auxiliaryVehicleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StarOdometer {
            get {
                return this.starOdometerField;
            }
            set {
                this.starOdometerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EndOdometer {
            get {
                return this.endOdometerField;
            }
            set {
                this.endOdometerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }

        public bool IsGpsMobileVehicle {
            get {
                return this.isGpsMobileVehicleField;
            }
            set {
                this.isGpsMobileVehicleField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsGpsMobileVehicleSpecified {
            get {
                return this.isGpsMobileVehicleFieldSpecified;
            }
            set {
                this.isGpsMobileVehicleFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ProductId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductIdSpecified {
            get {
                return this.productIdFieldSpecified;
            }
            set {
                this.productIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EstimatedArrivalTime {
            get {
                return this.estimatedArrivalTimeField;
            }
            set {
                this.estimatedArrivalTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DifProgrammedEstimatedDateTime {
            get {
                return this.difProgrammedEstimatedDateTimeField;
            }
            set {
                this.difProgrammedEstimatedDateTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TripScale[] Scales {
            get {
                return this.scalesField;
            }
            set {
                this.scalesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "prisarix")]
    public class Trips {

        private Trip[] trips1Field;

        [System.Xml.Serialization.XmlArrayAttribute("Trips", IsNullable = true)]
        public Trip[] Trips1
        {
            get
            {
                return this.trips1Field;
            }
            set
            {
                this.trips1Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="prisarix")]
    public class Service {
        
        private int serviceIdField;
        
        private bool serviceIdFieldSpecified;
        
        private string nameField;
        
        private string descriptionField;
        
        private string historicalTableNameField;
        
        private string currentStatusTableNameField;
        
        private string detailsPanelUrlField;
        
        private int serviceTypeIdField;
        
        private bool serviceTypeIdFieldSpecified;
        
        private string queryModuleAliasField;
        
        private string queryFilterPanelUrlField;
        
        private string saveLogProcedureNameField;
        
        public int ServiceId {
            get {
                return this.serviceIdField;
            }
            set {
                this.serviceIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServiceIdSpecified {
            get {
                return this.serviceIdFieldSpecified;
            }
            set {
                this.serviceIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string HistoricalTableName {
            get {
                return this.historicalTableNameField;
            }
            set {
                this.historicalTableNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CurrentStatusTableName {
            get {
                return this.currentStatusTableNameField;
            }
            set {
                this.currentStatusTableNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DetailsPanelUrl {
            get {
                return this.detailsPanelUrlField;
            }
            set {
                this.detailsPanelUrlField = value;
            }
        }
        
        public int ServiceTypeId {
            get {
                return this.serviceTypeIdField;
            }
            set {
                this.serviceTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServiceTypeIdSpecified {
            get {
                return this.serviceTypeIdFieldSpecified;
            }
            set {
                this.serviceTypeIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string QueryModuleAlias {
            get {
                return this.queryModuleAliasField;
            }
            set {
                this.queryModuleAliasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string QueryFilterPanelUrl {
            get {
                return this.queryFilterPanelUrlField;
            }
            set {
                this.queryFilterPanelUrlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SaveLogProcedureName {
            get {
                return this.saveLogProcedureNameField;
            }
            set {
                this.saveLogProcedureNameField = value;
            }
        }
    }
}
