namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class person : ewarebase {
        
        private ewarebaselist addressField;
        
        private ewarebaselist emailField;
        
        private ewarebaselist phoneField;
        
        private int accountidField;
        
        private bool accountidFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private int companyidField;
        
        private bool companyidFieldSpecified;
        
        private System.DateTime conflictresdateField;
        
        private bool conflictresdateFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private string departmentField;
        
        private string emailaddressField;
        
        private string faxareacodeField;
        
        private string faxcountrycodeField;
        
        private string faxnumberField;
        
        private string firstnameField;
        
        private pers_gender genderField;
        
        private bool genderFieldSpecified;
        
        private string intforeignidField;
        
        private int intidField;
        
        private bool intidFieldSpecified;
        
        private System.DateTime intlastsyncdateField;
        
        private bool intlastsyncdateFieldSpecified;
        
        private string lastnameField;
        
        private string librarydirField;
        
        private string mailrestrictionField;
        
        private string middlenameField;
        
        private int personidField;
        
        private bool personidFieldSpecified;
        
        private string phoneareacodeField;
        
        private string phonecountrycodeField;
        
        private string phonenumberField;
        
        private int primaryaddressidField;
        
        private bool primaryaddressidFieldSpecified;
        
        private int primaryuseridField;
        
        private bool primaryuseridFieldSpecified;
        
        private string promoteField;
        
        private pers_salutation salutationField;
        
        private bool salutationFieldSpecified;
        
        private territorycode secterrField;
        
        private bool secterrFieldSpecified;
        
        private pers_source sourceField;
        
        private bool sourceFieldSpecified;
        
        private pers_status statusField;
        
        private bool statusFieldSpecified;
        
        private string suffixField;
        
        private pers_territory territoryField;
        
        private bool territoryFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private string titleField;
        
        private pers_titlecode titlecodeField;
        
        private bool titlecodeFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private System.DateTime uploaddateField;
        
        private bool uploaddateFieldSpecified;
        
        private string websiteField;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public ewarebaselist address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("address");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ewarebaselist email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("email");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public ewarebaselist phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
                this.RaisePropertyChanged("phone");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int accountid {
            get {
                return this.accountidField;
            }
            set {
                this.accountidField = value;
                this.RaisePropertyChanged("accountid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool accountidSpecified {
            get {
                return this.accountidFieldSpecified;
            }
            set {
                this.accountidFieldSpecified = value;
                this.RaisePropertyChanged("accountidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int channelid {
            get {
                return this.channelidField;
            }
            set {
                this.channelidField = value;
                this.RaisePropertyChanged("channelid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool channelidSpecified {
            get {
                return this.channelidFieldSpecified;
            }
            set {
                this.channelidFieldSpecified = value;
                this.RaisePropertyChanged("channelidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int companyid {
            get {
                return this.companyidField;
            }
            set {
                this.companyidField = value;
                this.RaisePropertyChanged("companyid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool companyidSpecified {
            get {
                return this.companyidFieldSpecified;
            }
            set {
                this.companyidFieldSpecified = value;
                this.RaisePropertyChanged("companyidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime conflictresdate {
            get {
                return this.conflictresdateField;
            }
            set {
                this.conflictresdateField = value;
                this.RaisePropertyChanged("conflictresdate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool conflictresdateSpecified {
            get {
                return this.conflictresdateFieldSpecified;
            }
            set {
                this.conflictresdateFieldSpecified = value;
                this.RaisePropertyChanged("conflictresdateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int createdby {
            get {
                return this.createdbyField;
            }
            set {
                this.createdbyField = value;
                this.RaisePropertyChanged("createdby");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public System.DateTime createddate {
            get {
                return this.createddateField;
            }
            set {
                this.createddateField = value;
                this.RaisePropertyChanged("createddate");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
                this.RaisePropertyChanged("department");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string emailaddress {
            get {
                return this.emailaddressField;
            }
            set {
                this.emailaddressField = value;
                this.RaisePropertyChanged("emailaddress");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string faxareacode {
            get {
                return this.faxareacodeField;
            }
            set {
                this.faxareacodeField = value;
                this.RaisePropertyChanged("faxareacode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string faxcountrycode {
            get {
                return this.faxcountrycodeField;
            }
            set {
                this.faxcountrycodeField = value;
                this.RaisePropertyChanged("faxcountrycode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string faxnumber {
            get {
                return this.faxnumberField;
            }
            set {
                this.faxnumberField = value;
                this.RaisePropertyChanged("faxnumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string firstname {
            get {
                return this.firstnameField;
            }
            set {
                this.firstnameField = value;
                this.RaisePropertyChanged("firstname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public pers_gender gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
                this.RaisePropertyChanged("gender");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool genderSpecified {
            get {
                return this.genderFieldSpecified;
            }
            set {
                this.genderFieldSpecified = value;
                this.RaisePropertyChanged("genderSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string intforeignid {
            get {
                return this.intforeignidField;
            }
            set {
                this.intforeignidField = value;
                this.RaisePropertyChanged("intforeignid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int intid {
            get {
                return this.intidField;
            }
            set {
                this.intidField = value;
                this.RaisePropertyChanged("intid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public System.DateTime intlastsyncdate {
            get {
                return this.intlastsyncdateField;
            }
            set {
                this.intlastsyncdateField = value;
                this.RaisePropertyChanged("intlastsyncdate");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string lastname {
            get {
                return this.lastnameField;
            }
            set {
                this.lastnameField = value;
                this.RaisePropertyChanged("lastname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string librarydir {
            get {
                return this.librarydirField;
            }
            set {
                this.librarydirField = value;
                this.RaisePropertyChanged("librarydir");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string mailrestriction {
            get {
                return this.mailrestrictionField;
            }
            set {
                this.mailrestrictionField = value;
                this.RaisePropertyChanged("mailrestriction");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string middlename {
            get {
                return this.middlenameField;
            }
            set {
                this.middlenameField = value;
                this.RaisePropertyChanged("middlename");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public int personid {
            get {
                return this.personidField;
            }
            set {
                this.personidField = value;
                this.RaisePropertyChanged("personid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string phoneareacode {
            get {
                return this.phoneareacodeField;
            }
            set {
                this.phoneareacodeField = value;
                this.RaisePropertyChanged("phoneareacode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string phonecountrycode {
            get {
                return this.phonecountrycodeField;
            }
            set {
                this.phonecountrycodeField = value;
                this.RaisePropertyChanged("phonecountrycode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string phonenumber {
            get {
                return this.phonenumberField;
            }
            set {
                this.phonenumberField = value;
                this.RaisePropertyChanged("phonenumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public int primaryaddressid {
            get {
                return this.primaryaddressidField;
            }
            set {
                this.primaryaddressidField = value;
                this.RaisePropertyChanged("primaryaddressid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primaryaddressidSpecified {
            get {
                return this.primaryaddressidFieldSpecified;
            }
            set {
                this.primaryaddressidFieldSpecified = value;
                this.RaisePropertyChanged("primaryaddressidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public int primaryuserid {
            get {
                return this.primaryuseridField;
            }
            set {
                this.primaryuseridField = value;
                this.RaisePropertyChanged("primaryuserid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primaryuseridSpecified {
            get {
                return this.primaryuseridFieldSpecified;
            }
            set {
                this.primaryuseridFieldSpecified = value;
                this.RaisePropertyChanged("primaryuseridSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string promote {
            get {
                return this.promoteField;
            }
            set {
                this.promoteField = value;
                this.RaisePropertyChanged("promote");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public pers_salutation salutation {
            get {
                return this.salutationField;
            }
            set {
                this.salutationField = value;
                this.RaisePropertyChanged("salutation");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool salutationSpecified {
            get {
                return this.salutationFieldSpecified;
            }
            set {
                this.salutationFieldSpecified = value;
                this.RaisePropertyChanged("salutationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public territorycode secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool secterrSpecified {
            get {
                return this.secterrFieldSpecified;
            }
            set {
                this.secterrFieldSpecified = value;
                this.RaisePropertyChanged("secterrSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public pers_source source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
                this.RaisePropertyChanged("source");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sourceSpecified {
            get {
                return this.sourceFieldSpecified;
            }
            set {
                this.sourceFieldSpecified = value;
                this.RaisePropertyChanged("sourceSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public pers_status status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public string suffix {
            get {
                return this.suffixField;
            }
            set {
                this.suffixField = value;
                this.RaisePropertyChanged("suffix");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public pers_territory territory {
            get {
                return this.territoryField;
            }
            set {
                this.territoryField = value;
                this.RaisePropertyChanged("territory");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool territorySpecified {
            get {
                return this.territoryFieldSpecified;
            }
            set {
                this.territoryFieldSpecified = value;
                this.RaisePropertyChanged("territorySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("timestamp");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
                this.RaisePropertyChanged("title");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public pers_titlecode titlecode {
            get {
                return this.titlecodeField;
            }
            set {
                this.titlecodeField = value;
                this.RaisePropertyChanged("titlecode");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool titlecodeSpecified {
            get {
                return this.titlecodeFieldSpecified;
            }
            set {
                this.titlecodeFieldSpecified = value;
                this.RaisePropertyChanged("titlecodeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int updatedby {
            get {
                return this.updatedbyField;
            }
            set {
                this.updatedbyField = value;
                this.RaisePropertyChanged("updatedby");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public System.DateTime updateddate {
            get {
                return this.updateddateField;
            }
            set {
                this.updateddateField = value;
                this.RaisePropertyChanged("updateddate");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public System.DateTime uploaddate {
            get {
                return this.uploaddateField;
            }
            set {
                this.uploaddateField = value;
                this.RaisePropertyChanged("uploaddate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uploaddateSpecified {
            get {
                return this.uploaddateFieldSpecified;
            }
            set {
                this.uploaddateFieldSpecified = value;
                this.RaisePropertyChanged("uploaddateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public string website {
            get {
                return this.websiteField;
            }
            set {
                this.websiteField = value;
                this.RaisePropertyChanged("website");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public int workflowid {
            get {
                return this.workflowidField;
            }
            set {
                this.workflowidField = value;
                this.RaisePropertyChanged("workflowid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool workflowidSpecified {
            get {
                return this.workflowidFieldSpecified;
            }
            set {
                this.workflowidFieldSpecified = value;
                this.RaisePropertyChanged("workflowidSpecified");
            }
        }
    }
}
