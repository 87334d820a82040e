namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public partial class viewTripScale {

        private System.Nullable<int> arrivalOdometerField;

        private bool arrivalOdometerFieldSpecified;

        private System.Nullable<int> authorizedTimeSpanField;

        private bool authorizedTimeSpanFieldSpecified;

        private int checkPointIdField;

        private bool checkPointIdFieldSpecified;

        private string checkPointNameField;

        private int checkPointRadiusField;

        private bool checkPointRadiusFieldSpecified;

        private string differenceTimeField;

        private int executingStatusIdField;

        private bool executingStatusIdFieldSpecified;

        private string executingStatusNameField;

        private string formatedProgrammedArrivalTimeField;

        private string formatedRealArrivalTimeField;

        private string iconNameField;

        private System.Nullable<double> latitudeField;

        private bool latitudeFieldSpecified;

        private System.Nullable<double> longitudeField;

        private bool longitudeFieldSpecified;

        private string operatingStatusExternalCodeField;

        private int operatingStatusIdField;

        private bool operatingStatusIdFieldSpecified;

        private string operatingStatusNameField;

        private System.Nullable<System.DateTime> programmedArrivalTimeField;

        private bool programmedArrivalTimeFieldSpecified;

        private System.DateTime programmedDepartureTimeField;

        private bool programmedDepartureTimeFieldSpecified;

        private System.Nullable<System.DateTime> realArrivalTimeField;

        private bool realArrivalTimeFieldSpecified;

        private System.Nullable<System.DateTime> realDepartureTimeField;

        private bool realDepartureTimeFieldSpecified;

        private string scaleExternalCodeField;

        private int scaleOrderField;

        private bool scaleOrderFieldSpecified;

        private string scaleTypeField;

        private System.Nullable<System.DateTime> timestampField;

        private bool timestampFieldSpecified;

        private int tripIdField;

        private bool tripIdFieldSpecified;

        private int tripScaleIdField;

        private bool tripScaleIdFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> arrivalOdometer {
            get {
                return this.arrivalOdometerField;
            }
            set {
                this.arrivalOdometerField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool arrivalOdometerSpecified {
            get {
                return this.arrivalOdometerFieldSpecified;
            }
            set {
                this.arrivalOdometerFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> authorizedTimeSpan {
            get {
                return this.authorizedTimeSpanField;
            }
            set {
                this.authorizedTimeSpanField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool authorizedTimeSpanSpecified {
            get {
                return this.authorizedTimeSpanFieldSpecified;
            }
            set {
                this.authorizedTimeSpanFieldSpecified = value;
            }
        }

        public int checkPointId {
            get {
                return this.checkPointIdField;
            }
            set {
                this.checkPointIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool checkPointIdSpecified {
            get {
                return this.checkPointIdFieldSpecified;
            }
            set {
                this.checkPointIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string checkPointName {
            get {
                return this.checkPointNameField;
            }
            set {
                this.checkPointNameField = value;
            }
        }

        public int checkPointRadius {
            get {
                return this.checkPointRadiusField;
            }
            set {
                this.checkPointRadiusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool checkPointRadiusSpecified {
            get {
                return this.checkPointRadiusFieldSpecified;
            }
            set {
                this.checkPointRadiusFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string differenceTime {
            get {
                return this.differenceTimeField;
            }
            set {
                this.differenceTimeField = value;
            }
        }

        public int executingStatusId {
            get {
                return this.executingStatusIdField;
            }
            set {
                this.executingStatusIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool executingStatusIdSpecified {
            get {
                return this.executingStatusIdFieldSpecified;
            }
            set {
                this.executingStatusIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string executingStatusName {
            get {
                return this.executingStatusNameField;
            }
            set {
                this.executingStatusNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string formatedProgrammedArrivalTime {
            get {
                return this.formatedProgrammedArrivalTimeField;
            }
            set {
                this.formatedProgrammedArrivalTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string formatedRealArrivalTime {
            get {
                return this.formatedRealArrivalTimeField;
            }
            set {
                this.formatedRealArrivalTimeField = value;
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
        public System.Nullable<double> latitude {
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> longitude {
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
        public string operatingStatusExternalCode {
            get {
                return this.operatingStatusExternalCodeField;
            }
            set {
                this.operatingStatusExternalCodeField = value;
            }
        }

        public int operatingStatusId {
            get {
                return this.operatingStatusIdField;
            }
            set {
                this.operatingStatusIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool operatingStatusIdSpecified {
            get {
                return this.operatingStatusIdFieldSpecified;
            }
            set {
                this.operatingStatusIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string operatingStatusName {
            get {
                return this.operatingStatusNameField;
            }
            set {
                this.operatingStatusNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> programmedArrivalTime {
            get {
                return this.programmedArrivalTimeField;
            }
            set {
                this.programmedArrivalTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool programmedArrivalTimeSpecified {
            get {
                return this.programmedArrivalTimeFieldSpecified;
            }
            set {
                this.programmedArrivalTimeFieldSpecified = value;
            }
        }

        public System.DateTime programmedDepartureTime {
            get {
                return this.programmedDepartureTimeField;
            }
            set {
                this.programmedDepartureTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool programmedDepartureTimeSpecified {
            get {
                return this.programmedDepartureTimeFieldSpecified;
            }
            set {
                this.programmedDepartureTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> realArrivalTime {
            get {
                return this.realArrivalTimeField;
            }
            set {
                this.realArrivalTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool realArrivalTimeSpecified {
            get {
                return this.realArrivalTimeFieldSpecified;
            }
            set {
                this.realArrivalTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> realDepartureTime {
            get {
                return this.realDepartureTimeField;
            }
            set {
                this.realDepartureTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool realDepartureTimeSpecified {
            get {
                return this.realDepartureTimeFieldSpecified;
            }
            set {
                this.realDepartureTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string scaleExternalCode {
            get {
                return this.scaleExternalCodeField;
            }
            set {
                this.scaleExternalCodeField = value;
            }
        }

        public int scaleOrder {
            get {
                return this.scaleOrderField;
            }
            set {
                this.scaleOrderField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool scaleOrderSpecified {
            get {
                return this.scaleOrderFieldSpecified;
            }
            set {
                this.scaleOrderFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string scaleType {
            get {
                return this.scaleTypeField;
            }
            set {
                this.scaleTypeField = value;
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

        public int tripId {
            get {
                return this.tripIdField;
            }
            set {
                this.tripIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripIdSpecified {
            get {
                return this.tripIdFieldSpecified;
            }
            set {
                this.tripIdFieldSpecified = value;
            }
        }

        public int tripScaleId {
            get {
                return this.tripScaleIdField;
            }
            set {
                this.tripScaleIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tripScaleIdSpecified {
            get {
                return this.tripScaleIdFieldSpecified;
            }
            set {
                this.tripScaleIdFieldSpecified = value;
            }
        }
    }
}
