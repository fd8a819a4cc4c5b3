namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class calllist : ewarebase {
        
        private int callsidField;
        
        private bool callsidFieldSpecified;
        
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
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int personidField;
        
        private bool personidFieldSpecified;
        
        private int leadidField;
        
        private bool leadidFieldSpecified;
        
        private int attemptsField;
        
        private bool attemptsFieldSpecified;
        
        private System.DateTime callafterField;
        
        private bool callafterFieldSpecified;
        
        private int totalcallsdurationField;
        
        private bool totalcallsdurationFieldSpecified;
        
        private int assignedtouserField;
        
        private bool assignedtouserFieldSpecified;
        
        private int allocatedtouserField;
        
        private bool allocatedtouserFieldSpecified;
        
        private string commentField;
        
        private int contactedField;
        
        private bool contactedFieldSpecified;
        
        private string excludereasonField;
        
        private string excludedField;
        
        private int intforeignidField;
        
        private bool intforeignidFieldSpecified;
        
        private System.DateTime lastsyncdateField;
        
        private bool lastsyncdateFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int callsid {
            get {
                return this.callsidField;
            }
            set {
                this.callsidField = value;
                this.RaisePropertyChanged("callsid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callsidSpecified {
            get {
                return this.callsidFieldSpecified;
            }
            set {
                this.callsidFieldSpecified = value;
                this.RaisePropertyChanged("callsidSpecified");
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
        public int waveitemid {
            get {
                return this.waveitemidField;
            }
            set {
                this.waveitemidField = value;
                this.RaisePropertyChanged("waveitemid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waveitemidSpecified {
            get {
                return this.waveitemidFieldSpecified;
            }
            set {
                this.waveitemidFieldSpecified = value;
                this.RaisePropertyChanged("waveitemidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int personid {
            get {
                return this.personidField;
            }
            set {
                this.personidField = value;
                this.RaisePropertyChanged("personid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool personidSpecified {
            get {
                return this.personidFieldSpecified;
            }
            set {
                this.personidFieldSpecified = value;
                this.RaisePropertyChanged("personidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int leadid {
            get {
                return this.leadidField;
            }
            set {
                this.leadidField = value;
                this.RaisePropertyChanged("leadid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool leadidSpecified {
            get {
                return this.leadidFieldSpecified;
            }
            set {
                this.leadidFieldSpecified = value;
                this.RaisePropertyChanged("leadidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int attempts {
            get {
                return this.attemptsField;
            }
            set {
                this.attemptsField = value;
                this.RaisePropertyChanged("attempts");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attemptsSpecified {
            get {
                return this.attemptsFieldSpecified;
            }
            set {
                this.attemptsFieldSpecified = value;
                this.RaisePropertyChanged("attemptsSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public System.DateTime callafter {
            get {
                return this.callafterField;
            }
            set {
                this.callafterField = value;
                this.RaisePropertyChanged("callafter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callafterSpecified {
            get {
                return this.callafterFieldSpecified;
            }
            set {
                this.callafterFieldSpecified = value;
                this.RaisePropertyChanged("callafterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int totalcallsduration {
            get {
                return this.totalcallsdurationField;
            }
            set {
                this.totalcallsdurationField = value;
                this.RaisePropertyChanged("totalcallsduration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalcallsdurationSpecified {
            get {
                return this.totalcallsdurationFieldSpecified;
            }
            set {
                this.totalcallsdurationFieldSpecified = value;
                this.RaisePropertyChanged("totalcallsdurationSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int assignedtouser {
            get {
                return this.assignedtouserField;
            }
            set {
                this.assignedtouserField = value;
                this.RaisePropertyChanged("assignedtouser");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool assignedtouserSpecified {
            get {
                return this.assignedtouserFieldSpecified;
            }
            set {
                this.assignedtouserFieldSpecified = value;
                this.RaisePropertyChanged("assignedtouserSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int allocatedtouser {
            get {
                return this.allocatedtouserField;
            }
            set {
                this.allocatedtouserField = value;
                this.RaisePropertyChanged("allocatedtouser");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool allocatedtouserSpecified {
            get {
                return this.allocatedtouserFieldSpecified;
            }
            set {
                this.allocatedtouserFieldSpecified = value;
                this.RaisePropertyChanged("allocatedtouserSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
                this.RaisePropertyChanged("comment");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int contacted {
            get {
                return this.contactedField;
            }
            set {
                this.contactedField = value;
                this.RaisePropertyChanged("contacted");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool contactedSpecified {
            get {
                return this.contactedFieldSpecified;
            }
            set {
                this.contactedFieldSpecified = value;
                this.RaisePropertyChanged("contactedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string excludereason {
            get {
                return this.excludereasonField;
            }
            set {
                this.excludereasonField = value;
                this.RaisePropertyChanged("excludereason");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string excluded {
            get {
                return this.excludedField;
            }
            set {
                this.excludedField = value;
                this.RaisePropertyChanged("excluded");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int intforeignid {
            get {
                return this.intforeignidField;
            }
            set {
                this.intforeignidField = value;
                this.RaisePropertyChanged("intforeignid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intforeignidSpecified {
            get {
                return this.intforeignidFieldSpecified;
            }
            set {
                this.intforeignidFieldSpecified = value;
                this.RaisePropertyChanged("intforeignidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public System.DateTime lastsyncdate {
            get {
                return this.lastsyncdateField;
            }
            set {
                this.lastsyncdateField = value;
                this.RaisePropertyChanged("lastsyncdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lastsyncdateSpecified {
            get {
                return this.lastsyncdateFieldSpecified;
            }
            set {
                this.lastsyncdateFieldSpecified = value;
                this.RaisePropertyChanged("lastsyncdateSpecified");
            }
        }
    }
}
