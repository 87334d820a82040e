namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="prisarix")]
    public class TripInfo {
        
        private string vehiclePlateField;
        
        private string driverDocumentField;
        
        private string departurePointExtIdField;
        
        private string arrivalPointExtIdField;
        
        private string operatingStatusExtIdField;
        
        private System.DateTime programmedDepartureDateField;
        
        private bool programmedDepartureDateFieldSpecified;
        
        private System.DateTime programmedArrivalDateField;
        
        private bool programmedArrivalDateFieldSpecified;
        
        private string externalCodeField;
        
        private string displayNameField;
        
        private string routeExtIdField;
        
        private string auxDriver1DocumentField;
        
        private string auxDriver2DocumentField;
        
        private string trailerPlateField;
        
        private string tripCommentsField;
        
        private string templateExtIdField;
        
        private string tripTypeExtIdField;
        
        private string tripProductIdField;
        
        private decimal loadWeightField;
        
        private bool loadWeightFieldSpecified;
        
        private double restProfileField;
        
        private bool restProfileFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VehiclePlate {
            get {
                return this.vehiclePlateField;
            }
            set {
                this.vehiclePlateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DriverDocument {
            get {
                return this.driverDocumentField;
            }
            set {
                this.driverDocumentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DeparturePointExtId {
            get {
                return this.departurePointExtIdField;
            }
            set {
                this.departurePointExtIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ArrivalPointExtId {
            get {
                return this.arrivalPointExtIdField;
            }
            set {
                this.arrivalPointExtIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OperatingStatusExtId {
            get {
                return this.operatingStatusExtIdField;
            }
            set {
                this.operatingStatusExtIdField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime ProgrammedDepartureDate {
            get {
                return this.programmedDepartureDateField;
            }
            set {
                this.programmedDepartureDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProgrammedDepartureDateSpecified {
            get {
                return this.programmedDepartureDateFieldSpecified;
            }
            set {
                this.programmedDepartureDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime ProgrammedArrivalDate {
            get {
                return this.programmedArrivalDateField;
            }
            set {
                this.programmedArrivalDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProgrammedArrivalDateSpecified {
            get {
                return this.programmedArrivalDateFieldSpecified;
            }
            set {
                this.programmedArrivalDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ExternalCode {
            get {
                return this.externalCodeField;
            }
            set {
                this.externalCodeField = value;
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
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RouteExtId {
            get {
                return this.routeExtIdField;
            }
            set {
                this.routeExtIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AuxDriver1Document {
            get {
                return this.auxDriver1DocumentField;
            }
            set {
                this.auxDriver1DocumentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AuxDriver2Document {
            get {
                return this.auxDriver2DocumentField;
            }
            set {
                this.auxDriver2DocumentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TrailerPlate {
            get {
                return this.trailerPlateField;
            }
            set {
                this.trailerPlateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripComments {
            get {
                return this.tripCommentsField;
            }
            set {
                this.tripCommentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TemplateExtId {
            get {
                return this.templateExtIdField;
            }
            set {
                this.templateExtIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripTypeExtId {
            get {
                return this.tripTypeExtIdField;
            }
            set {
                this.tripTypeExtIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TripProductId {
            get {
                return this.tripProductIdField;
            }
            set {
                this.tripProductIdField = value;
            }
        }
        
        /// <remarks/>
        public decimal LoadWeight {
            get {
                return this.loadWeightField;
            }
            set {
                this.loadWeightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoadWeightSpecified {
            get {
                return this.loadWeightFieldSpecified;
            }
            set {
                this.loadWeightFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double RestProfile {
            get {
                return this.restProfileField;
            }
            set {
                this.restProfileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RestProfileSpecified {
            get {
                return this.restProfileFieldSpecified;
            }
            set {
                this.restProfileFieldSpecified = value;
            }
        }
    }
}
