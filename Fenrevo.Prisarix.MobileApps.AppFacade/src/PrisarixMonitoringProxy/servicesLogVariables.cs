namespace Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Fenrevo.Prisarix.Domain.Dto")]
    public class servicesLogVariables
    {
        private string dateField;

        private string plateField;

        private System.Nullable<double> var1Field;

        private bool var1FieldSpecified;

        private string var10Field;

        private System.Nullable<double> var2Field;

        private bool var2FieldSpecified;

        private System.Nullable<double> var3Field;

        private bool var3FieldSpecified;

        private System.Nullable<double> var4Field;

        private bool var4FieldSpecified;

        private System.Nullable<double> var5Field;

        private bool var5FieldSpecified;

        private System.Nullable<double> var6Field;

        private bool var6FieldSpecified;

        private System.Nullable<double> var7Field;

        private bool var7FieldSpecified;

        private System.Nullable<double> var8Field;

        private bool var8FieldSpecified;

        private string var9Field;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string plate
        {
            get
            {
                return this.plateField;
            }
            set
            {
                this.plateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var1
        {
            get
            {
                return this.var1Field;
            }
            set
            {
                this.var1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var1Specified
        {
            get
            {
                return this.var1FieldSpecified;
            }
            set
            {
                this.var1FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string var10
        {
            get
            {
                return this.var10Field;
            }
            set
            {
                this.var10Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var2
        {
            get
            {
                return this.var2Field;
            }
            set
            {
                this.var2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var2Specified
        {
            get
            {
                return this.var2FieldSpecified;
            }
            set
            {
                this.var2FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var3
        {
            get
            {
                return this.var3Field;
            }
            set
            {
                this.var3Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var3Specified
        {
            get
            {
                return this.var3FieldSpecified;
            }
            set
            {
                this.var3FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var4
        {
            get
            {
                return this.var4Field;
            }
            set
            {
                this.var4Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var4Specified
        {
            get
            {
                return this.var4FieldSpecified;
            }
            set
            {
                this.var4FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var5
        {
            get
            {
                return this.var5Field;
            }
            set
            {
                this.var5Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var5Specified
        {
            get
            {
                return this.var5FieldSpecified;
            }
            set
            {
                this.var5FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var6
        {
            get
            {
                return this.var6Field;
            }
            set
            {
                this.var6Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var6Specified
        {
            get
            {
                return this.var6FieldSpecified;
            }
            set
            {
                this.var6FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var7
        {
            get
            {
                return this.var7Field;
            }
            set
            {
                this.var7Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var7Specified
        {
            get
            {
                return this.var7FieldSpecified;
            }
            set
            {
                this.var7FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<double> var8
        {
            get
            {
                return this.var8Field;
            }
            set
            {
                this.var8Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool var8Specified
        {
            get
            {
                return this.var8FieldSpecified;
            }
            set
            {
                this.var8FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string var9
        {
            get
            {
                return this.var9Field;
            }
            set
            {
                this.var9Field = value;
            }
        }
    }
}
