namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class viewGPSMobileVehicle {
        
        private bool activeField;
        
        private bool activeFieldSpecified;
        
        private System.DateTime creationDateField;
        
        private bool creationDateFieldSpecified;
        
        private int customerIdField;
        
        private bool customerIdFieldSpecified;
        
        private string customerNameField;
        
        private string displayNameField;
        
        private string fieldValueField;
        
        private int fleetIdField;
        
        private bool fleetIdFieldSpecified;
        
        private string fleetNameField;
        
        private string internalNameField;
        
        private string modemIMEIField;
        
        private System.Nullable<int> modemIdField;
        
        private bool modemIdFieldSpecified;
        
        private string plateField;
        
        private System.Nullable<int> simCardIdField;
        
        private bool simCardIdFieldSpecified;
        
        private string simCardMobileNumberField;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private System.Nullable<int> transmissionPlanIdField;
        
        private bool transmissionPlanIdFieldSpecified;
        
        private string transmissionPlanNameField;
        
        private System.Nullable<int> vehicleBrandIdField;
        
        private bool vehicleBrandIdFieldSpecified;
        
        private string vehicleBrandNameField;
        
        private int vehicleIdField;
        
        private bool vehicleIdFieldSpecified;
        
        private System.Nullable<int> vehicleModelIdField;
        
        private bool vehicleModelIdFieldSpecified;
        
        private string vehicleModelNameField;
        
        private System.Nullable<int> vehicleTypeIdField;
        
        private bool vehicleTypeIdFieldSpecified;
        
        private string vehicleTypeNameField;
        
        private System.Nullable<int> yearField;
        
        private bool yearFieldSpecified;
        
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool activeSpecified {
            get {
                return this.activeFieldSpecified;
            }
            set {
                this.activeFieldSpecified = value;
            }
        }
        
        public System.DateTime creationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool creationDateSpecified {
            get {
                return this.creationDateFieldSpecified;
            }
            set {
                this.creationDateFieldSpecified = value;
            }
        }
        
        public int customerId {
            get {
                return this.customerIdField;
            }
            set {
                this.customerIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool customerIdSpecified {
            get {
                return this.customerIdFieldSpecified;
            }
            set {
                this.customerIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string customerName {
            get {
                return this.customerNameField;
            }
            set {
                this.customerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fieldValue {
            get {
                return this.fieldValueField;
            }
            set {
                this.fieldValueField = value;
            }
        }
        
        public int fleetId {
            get {
                return this.fleetIdField;
            }
            set {
                this.fleetIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fleetIdSpecified {
            get {
                return this.fleetIdFieldSpecified;
            }
            set {
                this.fleetIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fleetName {
            get {
                return this.fleetNameField;
            }
            set {
                this.fleetNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string internalName {
            get {
                return this.internalNameField;
            }
            set {
                this.internalNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string modemIMEI {
            get {
                return this.modemIMEIField;
            }
            set {
                this.modemIMEIField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> modemId {
            get {
                return this.modemIdField;
            }
            set {
                this.modemIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool modemIdSpecified {
            get {
                return this.modemIdFieldSpecified;
            }
            set {
                this.modemIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string plate {
            get {
                return this.plateField;
            }
            set {
                this.plateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> simCardId {
            get {
                return this.simCardIdField;
            }
            set {
                this.simCardIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool simCardIdSpecified {
            get {
                return this.simCardIdFieldSpecified;
            }
            set {
                this.simCardIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string simCardMobileNumber {
            get {
                return this.simCardMobileNumberField;
            }
            set {
                this.simCardMobileNumberField = value;
            }
        }
        
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> transmissionPlanId {
            get {
                return this.transmissionPlanIdField;
            }
            set {
                this.transmissionPlanIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transmissionPlanIdSpecified {
            get {
                return this.transmissionPlanIdFieldSpecified;
            }
            set {
                this.transmissionPlanIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string transmissionPlanName {
            get {
                return this.transmissionPlanNameField;
            }
            set {
                this.transmissionPlanNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> vehicleBrandId {
            get {
                return this.vehicleBrandIdField;
            }
            set {
                this.vehicleBrandIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleBrandIdSpecified {
            get {
                return this.vehicleBrandIdFieldSpecified;
            }
            set {
                this.vehicleBrandIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vehicleBrandName {
            get {
                return this.vehicleBrandNameField;
            }
            set {
                this.vehicleBrandNameField = value;
            }
        }
        
        public int vehicleId {
            get {
                return this.vehicleIdField;
            }
            set {
                this.vehicleIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleIdSpecified {
            get {
                return this.vehicleIdFieldSpecified;
            }
            set {
                this.vehicleIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> vehicleModelId {
            get {
                return this.vehicleModelIdField;
            }
            set {
                this.vehicleModelIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleModelIdSpecified {
            get {
                return this.vehicleModelIdFieldSpecified;
            }
            set {
                this.vehicleModelIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vehicleModelName {
            get {
                return this.vehicleModelNameField;
            }
            set {
                this.vehicleModelNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> vehicleTypeId {
            get {
                return this.vehicleTypeIdField;
            }
            set {
                this.vehicleTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeIdSpecified {
            get {
                return this.vehicleTypeIdFieldSpecified;
            }
            set {
                this.vehicleTypeIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vehicleTypeName {
            get {
                return this.vehicleTypeNameField;
            }
            set {
                this.vehicleTypeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool yearSpecified {
            get {
                return this.yearFieldSpecified;
            }
            set {
                this.yearFieldSpecified = value;
            }
        }
    }
}
