namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy {
    using System.Diagnostics;
    using System.Xml.Serialization;
     
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public partial class viewTripSummary {
        
        private int abruptAccelerationsField;
        
        private bool abruptAccelerationsFieldSpecified;
        
        private int abruptBrakingsField;
        
        private bool abruptBrakingsFieldSpecified;
        
        private double averageSpeedField;
        
        private bool averageSpeedFieldSpecified;
        
        private int idleLogsField;
        
        private bool idleLogsFieldSpecified;
        
        private System.Nullable<int> ignitionTimeField;
        
        private bool ignitionTimeFieldSpecified;
        
        private System.Nullable<int> movingTimeField;
        
        private bool movingTimeFieldSpecified;
        
        private int speedingsField;
        
        private bool speedingsFieldSpecified;
        
        private System.Nullable<double> traveledDistanceField;
        
        private bool traveledDistanceFieldSpecified;
        
        private int tripIdField;
        
        private bool tripIdFieldSpecified;
        
        /// <remarks/>
        public int abruptAccelerations {
            get {
                return this.abruptAccelerationsField;
            }
            set {
                this.abruptAccelerationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool abruptAccelerationsSpecified {
            get {
                return this.abruptAccelerationsFieldSpecified;
            }
            set {
                this.abruptAccelerationsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int abruptBrakings {
            get {
                return this.abruptBrakingsField;
            }
            set {
                this.abruptBrakingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool abruptBrakingsSpecified {
            get {
                return this.abruptBrakingsFieldSpecified;
            }
            set {
                this.abruptBrakingsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double averageSpeed {
            get {
                return this.averageSpeedField;
            }
            set {
                this.averageSpeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool averageSpeedSpecified {
            get {
                return this.averageSpeedFieldSpecified;
            }
            set {
                this.averageSpeedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int idleLogs {
            get {
                return this.idleLogsField;
            }
            set {
                this.idleLogsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idleLogsSpecified {
            get {
                return this.idleLogsFieldSpecified;
            }
            set {
                this.idleLogsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ignitionTime {
            get {
                return this.ignitionTimeField;
            }
            set {
                this.ignitionTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ignitionTimeSpecified {
            get {
                return this.ignitionTimeFieldSpecified;
            }
            set {
                this.ignitionTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> movingTime {
            get {
                return this.movingTimeField;
            }
            set {
                this.movingTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool movingTimeSpecified {
            get {
                return this.movingTimeFieldSpecified;
            }
            set {
                this.movingTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int speedings {
            get {
                return this.speedingsField;
            }
            set {
                this.speedingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool speedingsSpecified {
            get {
                return this.speedingsFieldSpecified;
            }
            set {
                this.speedingsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> traveledDistance {
            get {
                return this.traveledDistanceField;
            }
            set {
                this.traveledDistanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool traveledDistanceSpecified {
            get {
                return this.traveledDistanceFieldSpecified;
            }
            set {
                this.traveledDistanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int tripId {
            get {
                return this.tripIdField;
            }
            set {
                this.tripIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripIdSpecified {
            get {
                return this.tripIdFieldSpecified;
            }
            set {
                this.tripIdFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public partial class viewEventTypeInfo {
        
        private int attentionLevelField;
        
        private bool attentionLevelFieldSpecified;
        
        private bool autoCloseField;
        
        private bool autoCloseFieldSpecified;
        
        private string checkingProcedureField;
        
        private bool configurableField;
        
        private bool configurableFieldSpecified;
        
        private string descriptionField;
        
        private int detailContentTypeField;
        
        private bool detailContentTypeFieldSpecified;
        
        private string detailContentTypeTextField;
        
        private int eventTypeIdField;
        
        private bool eventTypeIdFieldSpecified;
        
        private string iconNameField;
        
        private bool isAlertField;
        
        private bool isAlertFieldSpecified;
        
        private System.Nullable<bool> isCoreEventField;
        
        private bool isCoreEventFieldSpecified;
        
        private bool isDirectDetectionField;
        
        private bool isDirectDetectionFieldSpecified;
        
        private bool lockableField;
        
        private bool lockableFieldSpecified;
        
        private string nameField;
        
        private int natureIdField;
        
        private bool natureIdFieldSpecified;
        
        private string natureNameField;
        
        private int priorityLevelField;
        
        private bool priorityLevelFieldSpecified;
        
        private string priorityLevelTextField;
        
        private System.Nullable<System.DateTime> timestampField;
        
        private bool timestampFieldSpecified;
        
        private System.Nullable<bool> validateEngineStatusField;
        
        private bool validateEngineStatusFieldSpecified;
        
        private System.Nullable<bool> validateVehicleMovementField;
        
        private bool validateVehicleMovementFieldSpecified;
        
        private int valueContentTypeField;
        
        private bool valueContentTypeFieldSpecified;
        
        private string valueContentTypeTextField;
        
        private int weightField;
        
        private bool weightFieldSpecified;
        
        /// <remarks/>
        public int attentionLevel {
            get {
                return this.attentionLevelField;
            }
            set {
                this.attentionLevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attentionLevelSpecified {
            get {
                return this.attentionLevelFieldSpecified;
            }
            set {
                this.attentionLevelFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool autoClose {
            get {
                return this.autoCloseField;
            }
            set {
                this.autoCloseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool autoCloseSpecified {
            get {
                return this.autoCloseFieldSpecified;
            }
            set {
                this.autoCloseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string checkingProcedure {
            get {
                return this.checkingProcedureField;
            }
            set {
                this.checkingProcedureField = value;
            }
        }
        
        /// <remarks/>
        public bool configurable {
            get {
                return this.configurableField;
            }
            set {
                this.configurableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool configurableSpecified {
            get {
                return this.configurableFieldSpecified;
            }
            set {
                this.configurableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public int detailContentType {
            get {
                return this.detailContentTypeField;
            }
            set {
                this.detailContentTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool detailContentTypeSpecified {
            get {
                return this.detailContentTypeFieldSpecified;
            }
            set {
                this.detailContentTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string detailContentTypeText {
            get {
                return this.detailContentTypeTextField;
            }
            set {
                this.detailContentTypeTextField = value;
            }
        }
        
        /// <remarks/>
        public int eventTypeId {
            get {
                return this.eventTypeIdField;
            }
            set {
                this.eventTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eventTypeIdSpecified {
            get {
                return this.eventTypeIdFieldSpecified;
            }
            set {
                this.eventTypeIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iconName {
            get {
                return this.iconNameField;
            }
            set {
                this.iconNameField = value;
            }
        }
        
        /// <remarks/>
        public bool isAlert {
            get {
                return this.isAlertField;
            }
            set {
                this.isAlertField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isAlertSpecified {
            get {
                return this.isAlertFieldSpecified;
            }
            set {
                this.isAlertFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isCoreEvent {
            get {
                return this.isCoreEventField;
            }
            set {
                this.isCoreEventField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isCoreEventSpecified {
            get {
                return this.isCoreEventFieldSpecified;
            }
            set {
                this.isCoreEventFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool isDirectDetection {
            get {
                return this.isDirectDetectionField;
            }
            set {
                this.isDirectDetectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDirectDetectionSpecified {
            get {
                return this.isDirectDetectionFieldSpecified;
            }
            set {
                this.isDirectDetectionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool lockable {
            get {
                return this.lockableField;
            }
            set {
                this.lockableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lockableSpecified {
            get {
                return this.lockableFieldSpecified;
            }
            set {
                this.lockableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int natureId {
            get {
                return this.natureIdField;
            }
            set {
                this.natureIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool natureIdSpecified {
            get {
                return this.natureIdFieldSpecified;
            }
            set {
                this.natureIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string natureName {
            get {
                return this.natureNameField;
            }
            set {
                this.natureNameField = value;
            }
        }
        
        /// <remarks/>
        public int priorityLevel {
            get {
                return this.priorityLevelField;
            }
            set {
                this.priorityLevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool priorityLevelSpecified {
            get {
                return this.priorityLevelFieldSpecified;
            }
            set {
                this.priorityLevelFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string priorityLevelText {
            get {
                return this.priorityLevelTextField;
            }
            set {
                this.priorityLevelTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> validateEngineStatus {
            get {
                return this.validateEngineStatusField;
            }
            set {
                this.validateEngineStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool validateEngineStatusSpecified {
            get {
                return this.validateEngineStatusFieldSpecified;
            }
            set {
                this.validateEngineStatusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> validateVehicleMovement {
            get {
                return this.validateVehicleMovementField;
            }
            set {
                this.validateVehicleMovementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool validateVehicleMovementSpecified {
            get {
                return this.validateVehicleMovementFieldSpecified;
            }
            set {
                this.validateVehicleMovementFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int valueContentType {
            get {
                return this.valueContentTypeField;
            }
            set {
                this.valueContentTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool valueContentTypeSpecified {
            get {
                return this.valueContentTypeFieldSpecified;
            }
            set {
                this.valueContentTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string valueContentTypeText {
            get {
                return this.valueContentTypeTextField;
            }
            set {
                this.valueContentTypeTextField = value;
            }
        }
        
        /// <remarks/>
        public int weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool weightSpecified {
            get {
                return this.weightFieldSpecified;
            }
            set {
                this.weightFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto.QueryModel")]
    public partial class driverTripsInfo {
        
        private int tripIdField;
        
        private bool tripIdFieldSpecified;
        
        private string operatingStatusNameField;
        
        private string executingStatusNameField;
        
        private string externalCodeTripField;
        
        private string displayNameTripField;
        
        private string departurePointNameField;
        
        private string arrivalPointNameField;
        
        private string plateField;
        
        private string displayNameField;
        
        private System.DateTime programmedDepartureTimeField;
        
        private bool programmedDepartureTimeFieldSpecified;
        
        private System.Nullable<System.DateTime> programmedArrivalTimeField;
        
        private bool programmedArrivalTimeFieldSpecified;
        
        private System.Nullable<System.DateTime> realDepartureTimeField;
        
        private bool realDepartureTimeFieldSpecified;
        
        private System.Nullable<System.DateTime> realArrivalTimeField;
        
        private bool realArrivalTimeFieldSpecified;
        
        /// <remarks/>
        public int TripId {
            get {
                return this.tripIdField;
            }
            set {
                this.tripIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TripIdSpecified {
            get {
                return this.tripIdFieldSpecified;
            }
            set {
                this.tripIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OperatingStatusName {
            get {
                return this.operatingStatusNameField;
            }
            set {
                this.operatingStatusNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ExecutingStatusName {
            get {
                return this.executingStatusNameField;
            }
            set {
                this.executingStatusNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ExternalCodeTrip {
            get {
                return this.externalCodeTripField;
            }
            set {
                this.externalCodeTripField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DisplayNameTrip {
            get {
                return this.displayNameTripField;
            }
            set {
                this.displayNameTripField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DeparturePointName {
            get {
                return this.departurePointNameField;
            }
            set {
                this.departurePointNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrivalPointName {
            get {
                return this.arrivalPointNameField;
            }
            set {
                this.arrivalPointNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Plate {
            get {
                return this.plateField;
            }
            set {
                this.plateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime ProgrammedDepartureTime {
            get {
                return this.programmedDepartureTimeField;
            }
            set {
                this.programmedDepartureTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProgrammedDepartureTimeSpecified {
            get {
                return this.programmedDepartureTimeFieldSpecified;
            }
            set {
                this.programmedDepartureTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ProgrammedArrivalTime {
            get {
                return this.programmedArrivalTimeField;
            }
            set {
                this.programmedArrivalTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProgrammedArrivalTimeSpecified {
            get {
                return this.programmedArrivalTimeFieldSpecified;
            }
            set {
                this.programmedArrivalTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RealDepartureTime {
            get {
                return this.realDepartureTimeField;
            }
            set {
                this.realDepartureTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RealDepartureTimeSpecified {
            get {
                return this.realDepartureTimeFieldSpecified;
            }
            set {
                this.realDepartureTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RealArrivalTime {
            get {
                return this.realArrivalTimeField;
            }
            set {
                this.realArrivalTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RealArrivalTimeSpecified {
            get {
                return this.realArrivalTimeFieldSpecified;
            }
            set {
                this.realArrivalTimeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public partial class viewActivePoint {
        
        private string addressField;
        
        private string base64ImageField;
        
        private int checkPointIdField;
        
        private bool checkPointIdFieldSpecified;
        
        private int checkPointTypeIdField;
        
        private bool checkPointTypeIdFieldSpecified;
        
        private int customerIdField;
        
        private bool customerIdFieldSpecified;
        
        private string geoTextField;
        
        private string iconNameField;
        
        private string nameField;
        
        private int radiusField;
        
        private bool radiusFieldSpecified;
        
        private object[] viewCheckPointExtendedInfoField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string base64Image {
            get {
                return this.base64ImageField;
            }
            set {
                this.base64ImageField = value;
            }
        }
        
        /// <remarks/>
        public int checkPointId {
            get {
                return this.checkPointIdField;
            }
            set {
                this.checkPointIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool checkPointIdSpecified {
            get {
                return this.checkPointIdFieldSpecified;
            }
            set {
                this.checkPointIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int checkPointTypeId {
            get {
                return this.checkPointTypeIdField;
            }
            set {
                this.checkPointTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool checkPointTypeIdSpecified {
            get {
                return this.checkPointTypeIdFieldSpecified;
            }
            set {
                this.checkPointTypeIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int customerId {
            get {
                return this.customerIdField;
            }
            set {
                this.customerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool customerIdSpecified {
            get {
                return this.customerIdFieldSpecified;
            }
            set {
                this.customerIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string geoText {
            get {
                return this.geoTextField;
            }
            set {
                this.geoTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iconName {
            get {
                return this.iconNameField;
            }
            set {
                this.iconNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool radiusSpecified {
            get {
                return this.radiusFieldSpecified;
            }
            set {
                this.radiusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public object[] viewCheckPointExtendedInfo {
            get {
                return this.viewCheckPointExtendedInfoField;
            }
            set {
                this.viewCheckPointExtendedInfoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public partial class viewDriver {
        
        private bool activeField;
        
        private bool activeFieldSpecified;
        
        private int contactIdField;
        
        private bool contactIdFieldSpecified;
        
        private int contactTypeIdField;
        
        private bool contactTypeIdFieldSpecified;
        
        private System.Nullable<int> customerIdField;
        
        private bool customerIdFieldSpecified;
        
        private string emailField;
        
        private string firstNameField;
        
        private string fullNameField;
        
        private string fullNameWithExternalCodeField;
        
        private string identificationField;
        
        private string lastNameField;
        
        private string mobileNumberField;
        
        private string phoneField;
        
        /// <remarks/>
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool activeSpecified {
            get {
                return this.activeFieldSpecified;
            }
            set {
                this.activeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int contactId {
            get {
                return this.contactIdField;
            }
            set {
                this.contactIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool contactIdSpecified {
            get {
                return this.contactIdFieldSpecified;
            }
            set {
                this.contactIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int contactTypeId {
            get {
                return this.contactTypeIdField;
            }
            set {
                this.contactTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool contactTypeIdSpecified {
            get {
                return this.contactTypeIdFieldSpecified;
            }
            set {
                this.contactTypeIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> customerId {
            get {
                return this.customerIdField;
            }
            set {
                this.customerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool customerIdSpecified {
            get {
                return this.customerIdFieldSpecified;
            }
            set {
                this.customerIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fullNameWithExternalCode {
            get {
                return this.fullNameWithExternalCodeField;
            }
            set {
                this.fullNameWithExternalCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string identification {
            get {
                return this.identificationField;
            }
            set {
                this.identificationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mobileNumber {
            get {
                return this.mobileNumberField;
            }
            set {
                this.mobileNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
    }
}
