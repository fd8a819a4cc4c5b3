#pragma warning disable 1591

namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class comm_link : ewarebase {
        
        private int comm_accountidField;
        
        private bool comm_accountidFieldSpecified;
        
        private int comm_communicationidField;
        
        private bool comm_communicationidFieldSpecified;
        
        private int comm_companyidField;
        
        private bool comm_companyidFieldSpecified;
        
        private cmli_comm_initialwave comm_initialwaveField;
        
        private bool comm_initialwaveFieldSpecified;
        
        private int comm_leadidField;
        
        private bool comm_leadidFieldSpecified;
        
        private System.DateTime comm_notifytimeField;
        
        private bool comm_notifytimeFieldSpecified;
        
        private int comm_orderidField;
        
        private bool comm_orderidFieldSpecified;
        
        private int comm_personidField;
        
        private bool comm_personidFieldSpecified;
        
        private int comm_quoteidField;
        
        private bool comm_quoteidFieldSpecified;
        
        private int comm_useridField;
        
        private bool comm_useridFieldSpecified;
        
        private cmli_comm_waveresponse comm_waveresponseField;
        
        private bool comm_waveresponseFieldSpecified;
        
        private int commlinkidField;
        
        private bool commlinkidFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private string massemailsentField;
        
        private string recipientField;
        
        private string reminderField;
        
        private cmli_smsmessagesent smsmessagesentField;
        
        private bool smsmessagesentFieldSpecified;
        
        private int statusField;
        
        private bool statusFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        /// <remarks/>
        [XmlElementAttribute(Order=0)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=1)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=2)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=3)]
        public cmli_comm_initialwave comm_initialwave {
            get {
                return this.comm_initialwaveField;
            }
            set {
                this.comm_initialwaveField = value;
                this.RaisePropertyChanged("comm_initialwave");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool comm_initialwaveSpecified {
            get {
                return this.comm_initialwaveFieldSpecified;
            }
            set {
                this.comm_initialwaveFieldSpecified = value;
                this.RaisePropertyChanged("comm_initialwaveSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=4)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=5)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=6)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=7)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=8)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=9)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=10)]
        public cmli_comm_waveresponse comm_waveresponse {
            get {
                return this.comm_waveresponseField;
            }
            set {
                this.comm_waveresponseField = value;
                this.RaisePropertyChanged("comm_waveresponse");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool comm_waveresponseSpecified {
            get {
                return this.comm_waveresponseFieldSpecified;
            }
            set {
                this.comm_waveresponseFieldSpecified = value;
                this.RaisePropertyChanged("comm_waveresponseSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=11)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=12)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=13)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=14)]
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
        [XmlElementAttribute(Order=15)]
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
        [XmlElementAttribute(Order=16)]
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
        [XmlElementAttribute(Order=17)]
        public cmli_smsmessagesent smsmessagesent {
            get {
                return this.smsmessagesentField;
            }
            set {
                this.smsmessagesentField = value;
                this.RaisePropertyChanged("smsmessagesent");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool smsmessagesentSpecified {
            get {
                return this.smsmessagesentFieldSpecified;
            }
            set {
                this.smsmessagesentFieldSpecified = value;
                this.RaisePropertyChanged("smsmessagesentSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=18)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=19)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=20)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=21)]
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
        [XmlIgnoreAttribute()]
        public bool updateddateSpecified {
            get {
                return this.updateddateFieldSpecified;
            }
            set {
                this.updateddateFieldSpecified = value;
                this.RaisePropertyChanged("updateddateSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class address_link : ewarebase {
        
        private int accountidField;
        
        private bool accountidFieldSpecified;
        
        private int addressidField;
        
        private bool addressidFieldSpecified;
        
        private int addresslinkidField;
        
        private bool addresslinkidFieldSpecified;
        
        private int companyidField;
        
        private bool companyidFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private int personidField;
        
        private bool personidFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private adli_type typeField;
        
        private bool typeFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        /// <remarks/>
        [XmlElementAttribute(Order=0)]
        public int accountid {
            get {
                return this.accountidField;
            }
            set {
                this.accountidField = value;
                this.RaisePropertyChanged("accountid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool accountidSpecified {
            get {
                return this.accountidFieldSpecified;
            }
            set {
                this.accountidFieldSpecified = value;
                this.RaisePropertyChanged("accountidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=1)]
        public int addressid {
            get {
                return this.addressidField;
            }
            set {
                this.addressidField = value;
                this.RaisePropertyChanged("addressid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool addressidSpecified {
            get {
                return this.addressidFieldSpecified;
            }
            set {
                this.addressidFieldSpecified = value;
                this.RaisePropertyChanged("addressidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=2)]
        public int addresslinkid {
            get {
                return this.addresslinkidField;
            }
            set {
                this.addresslinkidField = value;
                this.RaisePropertyChanged("addresslinkid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool addresslinkidSpecified {
            get {
                return this.addresslinkidFieldSpecified;
            }
            set {
                this.addresslinkidFieldSpecified = value;
                this.RaisePropertyChanged("addresslinkidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=3)]
        public int companyid {
            get {
                return this.companyidField;
            }
            set {
                this.companyidField = value;
                this.RaisePropertyChanged("companyid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool companyidSpecified {
            get {
                return this.companyidFieldSpecified;
            }
            set {
                this.companyidFieldSpecified = value;
                this.RaisePropertyChanged("companyidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=4)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=5)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=6)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=7)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=8)]
        public adli_type type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
                this.RaisePropertyChanged("typeSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=9)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=10)]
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
        [XmlIgnoreAttribute()]
        public bool updateddateSpecified {
            get {
                return this.updateddateFieldSpecified;
            }
            set {
                this.updateddateFieldSpecified = value;
                this.RaisePropertyChanged("updateddateSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class address : ewarebase {
        
        private string address1Field;
        
        private string address2Field;
        
        private string address3Field;
        
        private string address4Field;
        
        private string address5Field;
        
        private int addressidField;
        
        private bool addressidFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private string cityField;
        
        private addr_country countryField;
        
        private bool countryFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private string intforeignidField;
        
        private int intidField;
        
        private bool intidFieldSpecified;
        
        private System.DateTime intlastsyncdateField;
        
        private bool intlastsyncdateFieldSpecified;
        
        private string postcodeField;
        
        private string promoteField;
        
        private string stateField;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private string uszipplusfourField;
        
        private System.Nullable<int> companyidField;
        
        private bool companyidFieldSpecified;
        
        private System.Nullable<int> personidField;
        
        private bool personidFieldSpecified;
        
        /// <remarks/>
        [XmlElementAttribute(Order=0)]
        public string address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
                this.RaisePropertyChanged("address1");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=1)]
        public string address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
                this.RaisePropertyChanged("address2");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=2)]
        public string address3 {
            get {
                return this.address3Field;
            }
            set {
                this.address3Field = value;
                this.RaisePropertyChanged("address3");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=3)]
        public string address4 {
            get {
                return this.address4Field;
            }
            set {
                this.address4Field = value;
                this.RaisePropertyChanged("address4");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=4)]
        public string address5 {
            get {
                return this.address5Field;
            }
            set {
                this.address5Field = value;
                this.RaisePropertyChanged("address5");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=5)]
        public int addressid {
            get {
                return this.addressidField;
            }
            set {
                this.addressidField = value;
                this.RaisePropertyChanged("addressid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool addressidSpecified {
            get {
                return this.addressidFieldSpecified;
            }
            set {
                this.addressidFieldSpecified = value;
                this.RaisePropertyChanged("addressidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=6)]
        public int channelid {
            get {
                return this.channelidField;
            }
            set {
                this.channelidField = value;
                this.RaisePropertyChanged("channelid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool channelidSpecified {
            get {
                return this.channelidFieldSpecified;
            }
            set {
                this.channelidFieldSpecified = value;
                this.RaisePropertyChanged("channelidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=7)]
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("city");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=8)]
        public addr_country country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
                this.RaisePropertyChanged("country");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool countrySpecified {
            get {
                return this.countryFieldSpecified;
            }
            set {
                this.countryFieldSpecified = value;
                this.RaisePropertyChanged("countrySpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=9)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=10)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=11)]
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
        [XmlElementAttribute(Order=12)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=13)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=14)]
        public string postcode {
            get {
                return this.postcodeField;
            }
            set {
                this.postcodeField = value;
                this.RaisePropertyChanged("postcode");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=15)]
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
        [XmlElementAttribute(Order=16)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
                this.RaisePropertyChanged("state");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=17)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=18)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=19)]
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
        [XmlIgnoreAttribute()]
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
        [XmlElementAttribute(Order=20)]
        public string uszipplusfour {
            get {
                return this.uszipplusfourField;
            }
            set {
                this.uszipplusfourField = value;
                this.RaisePropertyChanged("uszipplusfour");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=21)]
        public System.Nullable<int> companyid {
            get {
                return this.companyidField;
            }
            set {
                this.companyidField = value;
                this.RaisePropertyChanged("companyid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool companyidSpecified {
            get {
                return this.companyidFieldSpecified;
            }
            set {
                this.companyidFieldSpecified = value;
                this.RaisePropertyChanged("companyidSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=22)]
        public System.Nullable<int> personid {
            get {
                return this.personidField;
            }
            set {
                this.personidField = value;
                this.RaisePropertyChanged("personid");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool personidSpecified {
            get {
                return this.personidFieldSpecified;
            }
            set {
                this.personidFieldSpecified = value;
                this.RaisePropertyChanged("personidSpecified");
            }
        }
    }
}

#pragma warning restore 1591
