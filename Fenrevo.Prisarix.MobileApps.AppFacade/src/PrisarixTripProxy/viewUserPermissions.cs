namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class viewUserPermissions {
        
        private string controllerNameField;
        
        private int moduleIdField;
        
        private bool moduleIdFieldSpecified;
        
        private string moduleNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string controllerName {
            get {
                return this.controllerNameField;
            }
            set {
                this.controllerNameField = value;
            }
        }
        
        /// <remarks/>
        public int moduleId {
            get {
                return this.moduleIdField;
            }
            set {
                this.moduleIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool moduleIdSpecified {
            get {
                return this.moduleIdFieldSpecified;
            }
            set {
                this.moduleIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string moduleName {
            get {
                return this.moduleNameField;
            }
            set {
                this.moduleNameField = value;
            }
        }
    }
}
