namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class viewModemModelEventMapping {
        
        private string aliasField;
        
        private int eventMappingIdField;
        
        private bool eventMappingIdFieldSpecified;
        
        private int eventTypeIdField;
        
        private bool eventTypeIdFieldSpecified;
        
        private string eventTypeNameField;
        
        private int modemBrandIdField;
        
        private bool modemBrandIdFieldSpecified;
        
        private string modemBrandNameField;
        
        private int modemModelIdField;
        
        private bool modemModelIdFieldSpecified;
        
        private string modemModelNameField;
        
        private System.Nullable<System.DateTime> timestampField;
        
        private bool timestampFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string alias {
            get {
                return this.aliasField;
            }
            set {
                this.aliasField = value;
            }
        }
        
        public int eventMappingId {
            get {
                return this.eventMappingIdField;
            }
            set {
                this.eventMappingIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eventMappingIdSpecified {
            get {
                return this.eventMappingIdFieldSpecified;
            }
            set {
                this.eventMappingIdFieldSpecified = value;
            }
        }
        
        public int eventTypeId {
            get {
                return this.eventTypeIdField;
            }
            set {
                this.eventTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eventTypeIdSpecified {
            get {
                return this.eventTypeIdFieldSpecified;
            }
            set {
                this.eventTypeIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string eventTypeName {
            get {
                return this.eventTypeNameField;
            }
            set {
                this.eventTypeNameField = value;
            }
        }
        
        public int modemBrandId {
            get {
                return this.modemBrandIdField;
            }
            set {
                this.modemBrandIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool modemBrandIdSpecified {
            get {
                return this.modemBrandIdFieldSpecified;
            }
            set {
                this.modemBrandIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string modemBrandName {
            get {
                return this.modemBrandNameField;
            }
            set {
                this.modemBrandNameField = value;
            }
        }
        
        public int modemModelId {
            get {
                return this.modemModelIdField;
            }
            set {
                this.modemModelIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool modemModelIdSpecified {
            get {
                return this.modemModelIdFieldSpecified;
            }
            set {
                this.modemModelIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string modemModelName {
            get {
                return this.modemModelNameField;
            }
            set {
                this.modemModelNameField = value;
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
    }
}
