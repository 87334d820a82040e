namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class viewVehicleInfo {
        
        private string addressField;
        
        private int allowMaxSpeedField;
        
        private bool allowMaxSpeedFieldSpecified;
        
        private int companyIdField;
        
        private bool companyIdFieldSpecified;
        
        private string dateTimeStringField;
        
        private System.DateTime dateTimeUTCField;
        
        private bool dateTimeUTCFieldSpecified;
        
        private string displayNameField;
        
        private bool engineStatusField;
        
        private bool engineStatusFieldSpecified;
        
        private int fleetIdField;
        
        private bool fleetIdFieldSpecified;
        
        private string fleetNameField;
        
        private bool gPSStatusField;
        
        private bool gPSStatusFieldSpecified;
        
        private double headingField;
        
        private bool headingFieldSpecified;
        
        private string iconFullPathField;
        
        private string iconNameField;
        
        private string iconNameTableField;
        
        private string iconTableFullPathField;
        
        private string internalNameField;
        
        private double latitudeField;
        
        private bool latitudeFieldSpecified;
        
        private double longitudeField;
        
        private bool longitudeFieldSpecified;
        
        private System.Nullable<int> odometerField;
        
        private bool odometerFieldSpecified;
        
        private string plateField;
        
        private int speedField;
        
        private bool speedFieldSpecified;
        
        private int statusIdField;
        
        private bool statusIdFieldSpecified;
        
        private string statusNameField;
        
        private string vehicleFilterFieldText1Field;
        
        private string vehicleFilterFieldText2Field;
        
        private int vehicleIdField;
        
        private bool vehicleIdFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        public int allowMaxSpeed {
            get {
                return this.allowMaxSpeedField;
            }
            set {
                this.allowMaxSpeedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool allowMaxSpeedSpecified {
            get {
                return this.allowMaxSpeedFieldSpecified;
            }
            set {
                this.allowMaxSpeedFieldSpecified = value;
            }
        }
        
        public int companyId {
            get {
                return this.companyIdField;
            }
            set {
                this.companyIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool companyIdSpecified {
            get {
                return this.companyIdFieldSpecified;
            }
            set {
                this.companyIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dateTimeString {
            get {
                return this.dateTimeStringField;
            }
            set {
                this.dateTimeStringField = value;
            }
        }
        
        public System.DateTime dateTimeUTC {
            get {
                return this.dateTimeUTCField;
            }
            set {
                this.dateTimeUTCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateTimeUTCSpecified {
            get {
                return this.dateTimeUTCFieldSpecified;
            }
            set {
                this.dateTimeUTCFieldSpecified = value;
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
        
        public bool engineStatus {
            get {
                return this.engineStatusField;
            }
            set {
                this.engineStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool engineStatusSpecified {
            get {
                return this.engineStatusFieldSpecified;
            }
            set {
                this.engineStatusFieldSpecified = value;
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
        
        public bool gPSStatus {
            get {
                return this.gPSStatusField;
            }
            set {
                this.gPSStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool gPSStatusSpecified {
            get {
                return this.gPSStatusFieldSpecified;
            }
            set {
                this.gPSStatusFieldSpecified = value;
            }
        }
        
        public double heading {
            get {
                return this.headingField;
            }
            set {
                this.headingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool headingSpecified {
            get {
                return this.headingFieldSpecified;
            }
            set {
                this.headingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iconFullPath {
            get {
                return this.iconFullPathField;
            }
            set {
                this.iconFullPathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iconName {
            get {
                return this.iconNameField;
            }
            set {
                this.iconNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iconNameTable {
            get {
                return this.iconNameTableField;
            }
            set {
                this.iconNameTableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iconTableFullPath {
            get {
                return this.iconTableFullPathField;
            }
            set {
                this.iconTableFullPathField = value;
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
        
        public double latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool latitudeSpecified {
            get {
                return this.latitudeFieldSpecified;
            }
            set {
                this.latitudeFieldSpecified = value;
            }
        }
        
        public double longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool longitudeSpecified {
            get {
                return this.longitudeFieldSpecified;
            }
            set {
                this.longitudeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> odometer {
            get {
                return this.odometerField;
            }
            set {
                this.odometerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool odometerSpecified {
            get {
                return this.odometerFieldSpecified;
            }
            set {
                this.odometerFieldSpecified = value;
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
        
        public int speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool speedSpecified {
            get {
                return this.speedFieldSpecified;
            }
            set {
                this.speedFieldSpecified = value;
            }
        }
        
        public int statusId {
            get {
                return this.statusIdField;
            }
            set {
                this.statusIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusIdSpecified {
            get {
                return this.statusIdFieldSpecified;
            }
            set {
                this.statusIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string statusName {
            get {
                return this.statusNameField;
            }
            set {
                this.statusNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vehicleFilterFieldText1 {
            get {
                return this.vehicleFilterFieldText1Field;
            }
            set {
                this.vehicleFilterFieldText1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vehicleFilterFieldText2 {
            get {
                return this.vehicleFilterFieldText2Field;
            }
            set {
                this.vehicleFilterFieldText2Field = value;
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
    }
}
