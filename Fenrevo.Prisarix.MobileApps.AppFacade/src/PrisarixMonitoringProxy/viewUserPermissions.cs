namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class viewUserPermissions
    {
        private string controllerNameField;

        private int moduleIdField;

        private bool moduleIdFieldSpecified;

        private string moduleNameField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string controllerName
        {
            get
            {
                return this.controllerNameField;
            }
            set
            {
                this.controllerNameField = value;
            }
        }

        public int moduleId
        {
            get
            {
                return this.moduleIdField;
            }
            set
            {
                this.moduleIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool moduleIdSpecified
        {
            get
            {
                return this.moduleIdFieldSpecified;
            }
            set
            {
                this.moduleIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string moduleName
        {
            get
            {
                return this.moduleNameField;
            }
            set
            {
                this.moduleNameField = value;
            }
        }
    }
}
