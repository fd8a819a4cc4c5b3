namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class pricinglist : ewarebase {
        
        private int pricinglistidField;
        
        private bool pricinglistidFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private string descriptionField;
        
        private string activeField;
        
        private string nameField;
        
        private string defaultvalueField;
        
        private int integrationidField;
        
        private bool integrationidFieldSpecified;
        
        private string intforeignidField;
        
        private int intidField;
        
        private bool intidFieldSpecified;
        
        private System.DateTime intlastsyncdateField;
        
        private bool intlastsyncdateFieldSpecified;
        
        private string promoteField;
        
        private string erpdefaultvalueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int pricinglistid {
            get {
                return this.pricinglistidField;
            }
            set {
                this.pricinglistidField = value;
                this.RaisePropertyChanged("pricinglistid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pricinglistidSpecified {
            get {
                return this.pricinglistidFieldSpecified;
            }
            set {
                this.pricinglistidFieldSpecified = value;
                this.RaisePropertyChanged("pricinglistidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int createdby {
            get {
                return this.createdbyField;
            }
            set {
                this.createdbyField = value;
                this.RaisePropertyChanged("createdby");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createdbySpecified {
            get {
                return this.createdbyFieldSpecified;
            }
            set {
                this.createdbyFieldSpecified = value;
                this.RaisePropertyChanged("createdbySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime createddate {
            get {
                return this.createddateField;
            }
            set {
                this.createddateField = value;
                this.RaisePropertyChanged("createddate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createddateSpecified {
            get {
                return this.createddateFieldSpecified;
            }
            set {
                this.createddateFieldSpecified = value;
                this.RaisePropertyChanged("createddateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int updatedby {
            get {
                return this.updatedbyField;
            }
            set {
                this.updatedbyField = value;
                this.RaisePropertyChanged("updatedby");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updatedbySpecified {
            get {
                return this.updatedbyFieldSpecified;
            }
            set {
                this.updatedbyFieldSpecified = value;
                this.RaisePropertyChanged("updatedbySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime updateddate {
            get {
                return this.updateddateField;
            }
            set {
                this.updateddateField = value;
                this.RaisePropertyChanged("updateddate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updateddateSpecified {
            get {
                return this.updateddateFieldSpecified;
            }
            set {
                this.updateddateFieldSpecified = value;
                this.RaisePropertyChanged("updateddateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("timestamp");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
                this.RaisePropertyChanged("timestampSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
                this.RaisePropertyChanged("active");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string defaultvalue {
            get {
                return this.defaultvalueField;
            }
            set {
                this.defaultvalueField = value;
                this.RaisePropertyChanged("defaultvalue");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int integrationid {
            get {
                return this.integrationidField;
            }
            set {
                this.integrationidField = value;
                this.RaisePropertyChanged("integrationid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool integrationidSpecified {
            get {
                return this.integrationidFieldSpecified;
            }
            set {
                this.integrationidFieldSpecified = value;
                this.RaisePropertyChanged("integrationidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string intforeignid {
            get {
                return this.intforeignidField;
            }
            set {
                this.intforeignidField = value;
                this.RaisePropertyChanged("intforeignid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int intid {
            get {
                return this.intidField;
            }
            set {
                this.intidField = value;
                this.RaisePropertyChanged("intid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intidSpecified {
            get {
                return this.intidFieldSpecified;
            }
            set {
                this.intidFieldSpecified = value;
                this.RaisePropertyChanged("intidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public System.DateTime intlastsyncdate {
            get {
                return this.intlastsyncdateField;
            }
            set {
                this.intlastsyncdateField = value;
                this.RaisePropertyChanged("intlastsyncdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intlastsyncdateSpecified {
            get {
                return this.intlastsyncdateFieldSpecified;
            }
            set {
                this.intlastsyncdateFieldSpecified = value;
                this.RaisePropertyChanged("intlastsyncdateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string promote {
            get {
                return this.promoteField;
            }
            set {
                this.promoteField = value;
                this.RaisePropertyChanged("promote");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string erpdefaultvalue {
            get {
                return this.erpdefaultvalueField;
            }
            set {
                this.erpdefaultvalueField = value;
                this.RaisePropertyChanged("erpdefaultvalue");
            }
        }
    }
}
