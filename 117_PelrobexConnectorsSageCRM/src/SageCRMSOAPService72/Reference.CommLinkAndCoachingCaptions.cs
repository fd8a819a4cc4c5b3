namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class comm_link : ewarebase {
        
        private int commlinkidField;
        
        private bool commlinkidFieldSpecified;
        
        private int comm_useridField;
        
        private bool comm_useridFieldSpecified;
        
        private int comm_communicationidField;
        
        private bool comm_communicationidFieldSpecified;
        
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
        
        private int comm_personidField;
        
        private bool comm_personidFieldSpecified;
        
        private int comm_companyidField;
        
        private bool comm_companyidFieldSpecified;
        
        private System.DateTime comm_notifytimeField;
        
        private bool comm_notifytimeFieldSpecified;
        
        private string comm_initialwaveField;
        
        private string comm_waveresponseField;
        
        private int comm_leadidField;
        
        private bool comm_leadidFieldSpecified;
        
        private string smsmessagesentField;
        
        private string massemailsentField;
        
        private int statusField;
        
        private bool statusFieldSpecified;
        
        private string recipientField;
        
        private string reminderField;
        
        private int comm_accountidField;
        
        private bool comm_accountidFieldSpecified;
        
        private int comm_quoteidField;
        
        private bool comm_quoteidFieldSpecified;
        
        private int comm_orderidField;
        
        private bool comm_orderidFieldSpecified;
        
        private string isexternalattendeeField;
        
        private int externalpersonidField;
        
        private bool externalpersonidFieldSpecified;
        
        private string entityidField;
        
        private int recordidField;
        
        private bool recordidFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int commlinkid {
            get {
                return this.commlinkidField;
            }
            set {
                this.commlinkidField = value;
                this.RaisePropertyChanged("commlinkid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool commlinkidSpecified {
            get {
                return this.commlinkidFieldSpecified;
            }
            set {
                this.commlinkidFieldSpecified = value;
                this.RaisePropertyChanged("commlinkidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int comm_userid {
            get {
                return this.comm_useridField;
            }
            set {
                this.comm_useridField = value;
                this.RaisePropertyChanged("comm_userid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_useridSpecified {
            get {
                return this.comm_useridFieldSpecified;
            }
            set {
                this.comm_useridFieldSpecified = value;
                this.RaisePropertyChanged("comm_useridSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int comm_communicationid {
            get {
                return this.comm_communicationidField;
            }
            set {
                this.comm_communicationidField = value;
                this.RaisePropertyChanged("comm_communicationid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_communicationidSpecified {
            get {
                return this.comm_communicationidFieldSpecified;
            }
            set {
                this.comm_communicationidFieldSpecified = value;
                this.RaisePropertyChanged("comm_communicationidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int comm_personid {
            get {
                return this.comm_personidField;
            }
            set {
                this.comm_personidField = value;
                this.RaisePropertyChanged("comm_personid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_personidSpecified {
            get {
                return this.comm_personidFieldSpecified;
            }
            set {
                this.comm_personidFieldSpecified = value;
                this.RaisePropertyChanged("comm_personidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int comm_companyid {
            get {
                return this.comm_companyidField;
            }
            set {
                this.comm_companyidField = value;
                this.RaisePropertyChanged("comm_companyid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_companyidSpecified {
            get {
                return this.comm_companyidFieldSpecified;
            }
            set {
                this.comm_companyidFieldSpecified = value;
                this.RaisePropertyChanged("comm_companyidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public System.DateTime comm_notifytime {
            get {
                return this.comm_notifytimeField;
            }
            set {
                this.comm_notifytimeField = value;
                this.RaisePropertyChanged("comm_notifytime");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_notifytimeSpecified {
            get {
                return this.comm_notifytimeFieldSpecified;
            }
            set {
                this.comm_notifytimeFieldSpecified = value;
                this.RaisePropertyChanged("comm_notifytimeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string comm_initialwave {
            get {
                return this.comm_initialwaveField;
            }
            set {
                this.comm_initialwaveField = value;
                this.RaisePropertyChanged("comm_initialwave");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string comm_waveresponse {
            get {
                return this.comm_waveresponseField;
            }
            set {
                this.comm_waveresponseField = value;
                this.RaisePropertyChanged("comm_waveresponse");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int comm_leadid {
            get {
                return this.comm_leadidField;
            }
            set {
                this.comm_leadidField = value;
                this.RaisePropertyChanged("comm_leadid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_leadidSpecified {
            get {
                return this.comm_leadidFieldSpecified;
            }
            set {
                this.comm_leadidFieldSpecified = value;
                this.RaisePropertyChanged("comm_leadidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string smsmessagesent {
            get {
                return this.smsmessagesentField;
            }
            set {
                this.smsmessagesentField = value;
                this.RaisePropertyChanged("smsmessagesent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string massemailsent {
            get {
                return this.massemailsentField;
            }
            set {
                this.massemailsentField = value;
                this.RaisePropertyChanged("massemailsent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
                this.RaisePropertyChanged("statusSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string recipient {
            get {
                return this.recipientField;
            }
            set {
                this.recipientField = value;
                this.RaisePropertyChanged("recipient");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string reminder {
            get {
                return this.reminderField;
            }
            set {
                this.reminderField = value;
                this.RaisePropertyChanged("reminder");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int comm_accountid {
            get {
                return this.comm_accountidField;
            }
            set {
                this.comm_accountidField = value;
                this.RaisePropertyChanged("comm_accountid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_accountidSpecified {
            get {
                return this.comm_accountidFieldSpecified;
            }
            set {
                this.comm_accountidFieldSpecified = value;
                this.RaisePropertyChanged("comm_accountidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int comm_quoteid {
            get {
                return this.comm_quoteidField;
            }
            set {
                this.comm_quoteidField = value;
                this.RaisePropertyChanged("comm_quoteid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_quoteidSpecified {
            get {
                return this.comm_quoteidFieldSpecified;
            }
            set {
                this.comm_quoteidFieldSpecified = value;
                this.RaisePropertyChanged("comm_quoteidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int comm_orderid {
            get {
                return this.comm_orderidField;
            }
            set {
                this.comm_orderidField = value;
                this.RaisePropertyChanged("comm_orderid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool comm_orderidSpecified {
            get {
                return this.comm_orderidFieldSpecified;
            }
            set {
                this.comm_orderidFieldSpecified = value;
                this.RaisePropertyChanged("comm_orderidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string isexternalattendee {
            get {
                return this.isexternalattendeeField;
            }
            set {
                this.isexternalattendeeField = value;
                this.RaisePropertyChanged("isexternalattendee");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public int externalpersonid {
            get {
                return this.externalpersonidField;
            }
            set {
                this.externalpersonidField = value;
                this.RaisePropertyChanged("externalpersonid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool externalpersonidSpecified {
            get {
                return this.externalpersonidFieldSpecified;
            }
            set {
                this.externalpersonidFieldSpecified = value;
                this.RaisePropertyChanged("externalpersonidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string entityid {
            get {
                return this.entityidField;
            }
            set {
                this.entityidField = value;
                this.RaisePropertyChanged("entityid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public int recordid {
            get {
                return this.recordidField;
            }
            set {
                this.recordidField = value;
                this.RaisePropertyChanged("recordid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recordidSpecified {
            get {
                return this.recordidFieldSpecified;
            }
            set {
                this.recordidFieldSpecified = value;
                this.RaisePropertyChanged("recordidSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class coachingcaptions : ewarebase {
        
        private int idField;
        
        private bool idFieldSpecified;
        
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
        
        private string actionidField;
        
        private string captcodeField;
        
        private string componentField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                this.RaisePropertyChanged("id");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
                this.RaisePropertyChanged("idSpecified");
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
        public string actionid {
            get {
                return this.actionidField;
            }
            set {
                this.actionidField = value;
                this.RaisePropertyChanged("actionid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string captcode {
            get {
                return this.captcodeField;
            }
            set {
                this.captcodeField = value;
                this.RaisePropertyChanged("captcode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string component {
            get {
                return this.componentField;
            }
            set {
                this.componentField = value;
                this.RaisePropertyChanged("component");
            }
        }
    }
}
