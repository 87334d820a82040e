namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="prisarix")]
    public class TripScale {
        
        private int scaleOrderField;
        
        private bool scaleOrderFieldSpecified;
        
        private int checkPointIdField;
        
        private bool checkPointIdFieldSpecified;
        
        private string checkPointNameField;
        
        private System.Nullable<System.DateTime> programmedArrivalTimeField;
        
        private bool programmedArrivalTimeFieldSpecified;
        
        private System.Nullable<System.DateTime> programmedDepartureTimeField;
        
        private bool programmedDepartureTimeFieldSpecified;
        
        private System.Nullable<System.DateTime> realArrivalTimeField;
        
        private bool realArrivalTimeFieldSpecified;
        
        private int operatingStatusIdField;
        
        private bool operatingStatusIdFieldSpecified;
        
        private string operatingStatusNameField;
        
        private int executingStatusIdField;
        
        private bool executingStatusIdFieldSpecified;
        
        private string executingStatusNameField;
        
        private int tripIdField;
        
        private bool tripIdFieldSpecified;
        
        private System.Nullable<double> longitudeField;
        
        private bool longitudeFieldSpecified;
        
        private System.Nullable<double> latitudeField;
        
        private bool latitudeFieldSpecified;
        
        /// <remarks/>
        public int ScaleOrder {
            get {
                return this.scaleOrderField;
            }
            set {
                this.scaleOrderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScaleOrderSpecified {
            get {
                return this.scaleOrderFieldSpecified;
            }
            set {
                this.scaleOrderFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int CheckPointId {
            get {
                return this.checkPointIdField;
            }
            set {
                this.checkPointIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CheckPointIdSpecified {
            get {
                return this.checkPointIdFieldSpecified;
            }
            set {
                this.checkPointIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CheckPointName {
            get {
                return this.checkPointNameField;
            }
            set {
                this.checkPointNameField = value;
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
        public System.Nullable<System.DateTime> ProgrammedDepartureTime {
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
        
        /// <remarks/>
        public int OperatingStatusId {
            get {
                return this.operatingStatusIdField;
            }
            set {
                this.operatingStatusIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperatingStatusIdSpecified {
            get {
                return this.operatingStatusIdFieldSpecified;
            }
            set {
                this.operatingStatusIdFieldSpecified = value;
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
        public int ExecutingStatusId {
            get {
                return this.executingStatusIdField;
            }
            set {
                this.executingStatusIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExecutingStatusIdSpecified {
            get {
                return this.executingStatusIdFieldSpecified;
            }
            set {
                this.executingStatusIdFieldSpecified = value;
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
        public System.Nullable<double> Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LongitudeSpecified {
            get {
                return this.longitudeFieldSpecified;
            }
            set {
                this.longitudeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LatitudeSpecified {
            get {
                return this.latitudeFieldSpecified;
            }
            set {
                this.latitudeFieldSpecified = value;
            }
        }
    }
}
