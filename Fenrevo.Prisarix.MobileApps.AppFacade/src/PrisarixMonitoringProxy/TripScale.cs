namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "prisarix")]
    public class TripScale
    {
        private int scaleOrderField;

        private bool scaleOrderFieldSpecified;

        private int checkPointIdField;

        private bool checkPointIdFieldSpecified;

        private string checkPointNameField;

        private string programmedArrivalTimeField;

        private string programmedDepartureTimeField;

        private string realArrivalTimeField;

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

        private string iconNameField;

        private string tripScalesIconsPathField;

        private string iconFullPathField;

        public int ScaleOrder
        {
            get
            {
                return this.scaleOrderField;
            }
            set
            {
                this.scaleOrderField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScaleOrderSpecified
        {
            get
            {
                return this.scaleOrderFieldSpecified;
            }
            set
            {
                this.scaleOrderFieldSpecified = value;
            }
        }

        public int CheckPointId
        {
            get
            {
                return this.checkPointIdField;
            }
            set
            {
                this.checkPointIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CheckPointIdSpecified
        {
            get
            {
                return this.checkPointIdFieldSpecified;
            }
            set
            {
                this.checkPointIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string CheckPointName
        {
            get
            {
                return this.checkPointNameField;
            }
            set
            {
                this.checkPointNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ProgrammedArrivalTime
        {
            get
            {
                return this.programmedArrivalTimeField;
            }
            set
            {
                this.programmedArrivalTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ProgrammedDepartureTime
        {
            get
            {
                return this.programmedDepartureTimeField;
            }
            set
            {
                this.programmedDepartureTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string RealArrivalTime
        {
            get
            {
                return this.realArrivalTimeField;
            }
            set
            {
                this.realArrivalTimeField = value;
            }
        }

        public int OperatingStatusId
        {
            get
            {
                return this.operatingStatusIdField;
            }
            set
            {
                this.operatingStatusIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperatingStatusIdSpecified
        {
            get
            {
                return this.operatingStatusIdFieldSpecified;
            }
            set
            {
                this.operatingStatusIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string OperatingStatusName
        {
            get
            {
                return this.operatingStatusNameField;
            }
            set
            {
                this.operatingStatusNameField = value;
            }
        }

        public int ExecutingStatusId
        {
            get
            {
                return this.executingStatusIdField;
            }
            set
            {
                this.executingStatusIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExecutingStatusIdSpecified
        {
            get
            {
                return this.executingStatusIdFieldSpecified;
            }
            set
            {
                this.executingStatusIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ExecutingStatusName
        {
            get
            {
                return this.executingStatusNameField;
            }
            set
            {
                this.executingStatusNameField = value;
            }
        }

        public int TripId
        {
            get
            {
                return this.tripIdField;
            }
            set
            {
                this.tripIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TripIdSpecified
        {
            get
            {
                return this.tripIdFieldSpecified;
            }
            set
            {
                this.tripIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> Longitude
        {
            get
            {
                return this.longitudeField;
            }
            set
            {
                this.longitudeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LongitudeSpecified
        {
            get
            {
                return this.longitudeFieldSpecified;
            }
            set
            {
                this.longitudeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> Latitude
        {
            get
            {
                return this.latitudeField;
            }
            set
            {
                this.latitudeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LatitudeSpecified
        {
            get
            {
                return this.latitudeFieldSpecified;
            }
            set
            {
                this.latitudeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string IconName
        {
            get
            {
                return this.iconNameField;
            }
            set
            {
                this.iconNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string TripScalesIconsPath
        {
            get
            {
                return this.tripScalesIconsPathField;
            }
            set
            {
                this.tripScalesIconsPathField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string IconFullPath
        {
            get
            {
                return this.iconFullPathField;
            }
            set
            {
                this.iconFullPathField = value;
            }
        }
    }
}
