namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class viewVehicleInfoGPSMobile {
        
        private int currentOdometerField;
        
        private bool currentOdometerFieldSpecified;
        
        private int customerIdField;
        
        private bool customerIdFieldSpecified;
        
        private string customerNameField;
        
        private string displayNameField;
        
        private int fleetIdField;
        
        private bool fleetIdFieldSpecified;
        
        private string fleetNameField;
        
        private int maxSpeedField;
        
        private bool maxSpeedFieldSpecified;
        
        private string plateField;
        
        private System.Nullable<int> secondsTimespanField;
        
        private bool secondsTimespanFieldSpecified;
        
        private System.Nullable<System.DateTime> timestampField;
        
        private bool timestampFieldSpecified;
        
        private System.Nullable<int> transmissionPlanIdField;
        
        private bool transmissionPlanIdFieldSpecified;
        
        private string transmissionPlanNameField;
        
        private int vehicleIdField;
        
        private bool vehicleIdFieldSpecified;
        
        private System.Nullable<int> vehicleModelIdField;
        
        private bool vehicleModelIdFieldSpecified;
        
        private string vehicleModelNameField;
        
        public int currentOdometer {
            get {
                return this.currentOdometerField;
            }
            set {
                this.currentOdometerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currentOdometerSpecified {
            get {
                return this.currentOdometerFieldSpecified;
            }
            set {
                this.currentOdometerFieldSpecified = value;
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
        
        public int maxSpeed {
            get {
                return this.maxSpeedField;
            }
            set {
                this.maxSpeedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxSpeedSpecified {
            get {
                return this.maxSpeedFieldSpecified;
            }
            set {
                this.maxSpeedFieldSpecified = value;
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
        public System.Nullable<int> secondsTimespan {
            get {
                return this.secondsTimespanField;
            }
            set {
                this.secondsTimespanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool secondsTimespanSpecified {
            get {
                return this.secondsTimespanFieldSpecified;
            }
            set {
                this.secondsTimespanFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> timestamp {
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
    }
}
