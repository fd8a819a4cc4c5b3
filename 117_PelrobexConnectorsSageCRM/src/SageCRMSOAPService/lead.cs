using System;
using System.Xml;
using System.ServiceModel;

namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class lead : ewarebase {
        
        private string addressuszipplusfourField;
        
        private int assigneduseridField;
        
        private bool assigneduseridFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private System.DateTime closedField;
        
        private bool closedFieldSpecified;
        
        private string companyaddress1Field;
        
        private string companyaddress2Field;
        
        private string companyaddress3Field;
        
        private string companyaddress4Field;
        
        private string companycityField;
        
        private lead_companycountry companycountryField;
        
        private bool companycountryFieldSpecified;
        
        private lead_companyemployees companyemployeesField;
        
        private bool companyemployeesFieldSpecified;
        
        private lead_companyindustry companyindustryField;
        
        private bool companyindustryFieldSpecified;
        
        private string companymatchField;
        
        private string companynameField;
        
        private string companypostcodeField;
        
        private lead_companyrevenue companyrevenueField;
        
        private bool companyrevenueFieldSpecified;
        
        private string companystateField;
        
        private string companywebsiteField;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private int datauploadidField;
        
        private bool datauploadidFieldSpecified;
        
        private lead_decisiontimeframe decisiontimeframeField;
        
        private bool decisiontimeframeFieldSpecified;
        
        private string descriptionField;
        
        private string detailsField;
        
        private int leadidField;
        
        private bool leadidFieldSpecified;
        
        private string mailrestrictionField;
        
        private lead_mainproductinterest mainproductinterestField;
        
        private bool mainproductinterestFieldSpecified;
        
        private System.DateTime notifytimeField;
        
        private bool notifytimeFieldSpecified;
        
        private System.DateTime openedField;
        
        private bool openedFieldSpecified;
        
        private int opportunityidField;
        
        private bool opportunityidFieldSpecified;
        
        private string personemailField;
        
        private string personfaxareacodeField;
        
        private string personfaxcountrycodeField;
        
        private string personfaxnumberField;
        
        private string personfirstnameField;
        
        private string personlastnameField;
        
        private string personmiddlenameField;
        
        private string personphoneareacodeField;
        
        private string personphonecountrycodeField;
        
        private string personphonenumberField;
        
        private lead_personsalutation personsalutationField;
        
        private bool personsalutationFieldSpecified;
        
        private string persontitleField;
        
        private int primarycompanyidField;
        
        private bool primarycompanyidFieldSpecified;
        
        private int primarypersonidField;
        
        private bool primarypersonidFieldSpecified;
        
        private lead_priority priorityField;
        
        private bool priorityFieldSpecified;
        
        private System.DateTime rateddateField;
        
        private bool rateddateFieldSpecified;
        
        private lead_rating ratingField;
        
        private bool ratingFieldSpecified;
        
        private string reasonnotinterestedField;
        
        private territorycode secterrField;
        
        private bool secterrFieldSpecified;
        
        private lead_sector sectorField;
        
        private bool sectorFieldSpecified;
        
        private lead_source sourceField;
        
        private bool sourceFieldSpecified;
        
        private lead_stage stageField;
        
        private bool stageFieldSpecified;
        
        private lead_status statusField;
        
        private bool statusFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private lead_type typeField;
        
        private bool typeFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private System.DateTime uploaddateField;
        
        private bool uploaddateFieldSpecified;
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string addressuszipplusfour {
            get {
                return this.addressuszipplusfourField;
            }
            set {
                this.addressuszipplusfourField = value;
                this.RaisePropertyChanged("addressuszipplusfour");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int assigneduserid {
            get {
                return this.assigneduseridField;
            }
            set {
                this.assigneduseridField = value;
                this.RaisePropertyChanged("assigneduserid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool assigneduseridSpecified {
            get {
                return this.assigneduseridFieldSpecified;
            }
            set {
                this.assigneduseridFieldSpecified = value;
                this.RaisePropertyChanged("assigneduseridSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime closed {
            get {
                return this.closedField;
            }
            set {
                this.closedField = value;
                this.RaisePropertyChanged("closed");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closedSpecified {
            get {
                return this.closedFieldSpecified;
            }
            set {
                this.closedFieldSpecified = value;
                this.RaisePropertyChanged("closedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string companyaddress1 {
            get {
                return this.companyaddress1Field;
            }
            set {
                this.companyaddress1Field = value;
                this.RaisePropertyChanged("companyaddress1");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string companyaddress2 {
            get {
                return this.companyaddress2Field;
            }
            set {
                this.companyaddress2Field = value;
                this.RaisePropertyChanged("companyaddress2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string companyaddress3 {
            get {
                return this.companyaddress3Field;
            }
            set {
                this.companyaddress3Field = value;
                this.RaisePropertyChanged("companyaddress3");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string companyaddress4 {
            get {
                return this.companyaddress4Field;
            }
            set {
                this.companyaddress4Field = value;
                this.RaisePropertyChanged("companyaddress4");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string companycity {
            get {
                return this.companycityField;
            }
            set {
                this.companycityField = value;
                this.RaisePropertyChanged("companycity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public lead_companycountry companycountry {
            get {
                return this.companycountryField;
            }
            set {
                this.companycountryField = value;
                this.RaisePropertyChanged("companycountry");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool companycountrySpecified {
            get {
                return this.companycountryFieldSpecified;
            }
            set {
                this.companycountryFieldSpecified = value;
                this.RaisePropertyChanged("companycountrySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public lead_companyemployees companyemployees {
            get {
                return this.companyemployeesField;
            }
            set {
                this.companyemployeesField = value;
                this.RaisePropertyChanged("companyemployees");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool companyemployeesSpecified {
            get {
                return this.companyemployeesFieldSpecified;
            }
            set {
                this.companyemployeesFieldSpecified = value;
                this.RaisePropertyChanged("companyemployeesSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public lead_companyindustry companyindustry {
            get {
                return this.companyindustryField;
            }
            set {
                this.companyindustryField = value;
                this.RaisePropertyChanged("companyindustry");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool companyindustrySpecified {
            get {
                return this.companyindustryFieldSpecified;
            }
            set {
                this.companyindustryFieldSpecified = value;
                this.RaisePropertyChanged("companyindustrySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string companymatch {
            get {
                return this.companymatchField;
            }
            set {
                this.companymatchField = value;
                this.RaisePropertyChanged("companymatch");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string companyname {
            get {
                return this.companynameField;
            }
            set {
                this.companynameField = value;
                this.RaisePropertyChanged("companyname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string companypostcode {
            get {
                return this.companypostcodeField;
            }
            set {
                this.companypostcodeField = value;
                this.RaisePropertyChanged("companypostcode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public lead_companyrevenue companyrevenue {
            get {
                return this.companyrevenueField;
            }
            set {
                this.companyrevenueField = value;
                this.RaisePropertyChanged("companyrevenue");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool companyrevenueSpecified {
            get {
                return this.companyrevenueFieldSpecified;
            }
            set {
                this.companyrevenueFieldSpecified = value;
                this.RaisePropertyChanged("companyrevenueSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string companystate {
            get {
                return this.companystateField;
            }
            set {
                this.companystateField = value;
                this.RaisePropertyChanged("companystate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string companywebsite {
            get {
                return this.companywebsiteField;
            }
            set {
                this.companywebsiteField = value;
                this.RaisePropertyChanged("companywebsite");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int datauploadid {
            get {
                return this.datauploadidField;
            }
            set {
                this.datauploadidField = value;
                this.RaisePropertyChanged("datauploadid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datauploadidSpecified {
            get {
                return this.datauploadidFieldSpecified;
            }
            set {
                this.datauploadidFieldSpecified = value;
                this.RaisePropertyChanged("datauploadidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public lead_decisiontimeframe decisiontimeframe {
            get {
                return this.decisiontimeframeField;
            }
            set {
                this.decisiontimeframeField = value;
                this.RaisePropertyChanged("decisiontimeframe");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool decisiontimeframeSpecified {
            get {
                return this.decisiontimeframeFieldSpecified;
            }
            set {
                this.decisiontimeframeFieldSpecified = value;
                this.RaisePropertyChanged("decisiontimeframeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string details {
            get {
                return this.detailsField;
            }
            set {
                this.detailsField = value;
                this.RaisePropertyChanged("details");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public int leadid {
            get {
                return this.leadidField;
            }
            set {
                this.leadidField = value;
                this.RaisePropertyChanged("leadid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string mailrestriction {
            get {
                return this.mailrestrictionField;
            }
            set {
                this.mailrestrictionField = value;
                this.RaisePropertyChanged("mailrestriction");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public lead_mainproductinterest mainproductinterest {
            get {
                return this.mainproductinterestField;
            }
            set {
                this.mainproductinterestField = value;
                this.RaisePropertyChanged("mainproductinterest");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mainproductinterestSpecified {
            get {
                return this.mainproductinterestFieldSpecified;
            }
            set {
                this.mainproductinterestFieldSpecified = value;
                this.RaisePropertyChanged("mainproductinterestSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public System.DateTime notifytime {
            get {
                return this.notifytimeField;
            }
            set {
                this.notifytimeField = value;
                this.RaisePropertyChanged("notifytime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool notifytimeSpecified {
            get {
                return this.notifytimeFieldSpecified;
            }
            set {
                this.notifytimeFieldSpecified = value;
                this.RaisePropertyChanged("notifytimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public System.DateTime opened {
            get {
                return this.openedField;
            }
            set {
                this.openedField = value;
                this.RaisePropertyChanged("opened");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedSpecified {
            get {
                return this.openedFieldSpecified;
            }
            set {
                this.openedFieldSpecified = value;
                this.RaisePropertyChanged("openedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public int opportunityid {
            get {
                return this.opportunityidField;
            }
            set {
                this.opportunityidField = value;
                this.RaisePropertyChanged("opportunityid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool opportunityidSpecified {
            get {
                return this.opportunityidFieldSpecified;
            }
            set {
                this.opportunityidFieldSpecified = value;
                this.RaisePropertyChanged("opportunityidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string personemail {
            get {
                return this.personemailField;
            }
            set {
                this.personemailField = value;
                this.RaisePropertyChanged("personemail");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string personfaxareacode {
            get {
                return this.personfaxareacodeField;
            }
            set {
                this.personfaxareacodeField = value;
                this.RaisePropertyChanged("personfaxareacode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string personfaxcountrycode {
            get {
                return this.personfaxcountrycodeField;
            }
            set {
                this.personfaxcountrycodeField = value;
                this.RaisePropertyChanged("personfaxcountrycode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string personfaxnumber {
            get {
                return this.personfaxnumberField;
            }
            set {
                this.personfaxnumberField = value;
                this.RaisePropertyChanged("personfaxnumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public string personfirstname {
            get {
                return this.personfirstnameField;
            }
            set {
                this.personfirstnameField = value;
                this.RaisePropertyChanged("personfirstname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string personlastname {
            get {
                return this.personlastnameField;
            }
            set {
                this.personlastnameField = value;
                this.RaisePropertyChanged("personlastname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string personmiddlename {
            get {
                return this.personmiddlenameField;
            }
            set {
                this.personmiddlenameField = value;
                this.RaisePropertyChanged("personmiddlename");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public string personphoneareacode {
            get {
                return this.personphoneareacodeField;
            }
            set {
                this.personphoneareacodeField = value;
                this.RaisePropertyChanged("personphoneareacode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public string personphonecountrycode {
            get {
                return this.personphonecountrycodeField;
            }
            set {
                this.personphonecountrycodeField = value;
                this.RaisePropertyChanged("personphonecountrycode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public string personphonenumber {
            get {
                return this.personphonenumberField;
            }
            set {
                this.personphonenumberField = value;
                this.RaisePropertyChanged("personphonenumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public lead_personsalutation personsalutation {
            get {
                return this.personsalutationField;
            }
            set {
                this.personsalutationField = value;
                this.RaisePropertyChanged("personsalutation");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool personsalutationSpecified {
            get {
                return this.personsalutationFieldSpecified;
            }
            set {
                this.personsalutationFieldSpecified = value;
                this.RaisePropertyChanged("personsalutationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public string persontitle {
            get {
                return this.persontitleField;
            }
            set {
                this.persontitleField = value;
                this.RaisePropertyChanged("persontitle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public int primarycompanyid {
            get {
                return this.primarycompanyidField;
            }
            set {
                this.primarycompanyidField = value;
                this.RaisePropertyChanged("primarycompanyid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primarycompanyidSpecified {
            get {
                return this.primarycompanyidFieldSpecified;
            }
            set {
                this.primarycompanyidFieldSpecified = value;
                this.RaisePropertyChanged("primarycompanyidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public int primarypersonid {
            get {
                return this.primarypersonidField;
            }
            set {
                this.primarypersonidField = value;
                this.RaisePropertyChanged("primarypersonid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primarypersonidSpecified {
            get {
                return this.primarypersonidFieldSpecified;
            }
            set {
                this.primarypersonidFieldSpecified = value;
                this.RaisePropertyChanged("primarypersonidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public lead_priority priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool prioritySpecified {
            get {
                return this.priorityFieldSpecified;
            }
            set {
                this.priorityFieldSpecified = value;
                this.RaisePropertyChanged("prioritySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public System.DateTime rateddate {
            get {
                return this.rateddateField;
            }
            set {
                this.rateddateField = value;
                this.RaisePropertyChanged("rateddate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rateddateSpecified {
            get {
                return this.rateddateFieldSpecified;
            }
            set {
                this.rateddateFieldSpecified = value;
                this.RaisePropertyChanged("rateddateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public lead_rating rating {
            get {
                return this.ratingField;
            }
            set {
                this.ratingField = value;
                this.RaisePropertyChanged("rating");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ratingSpecified {
            get {
                return this.ratingFieldSpecified;
            }
            set {
                this.ratingFieldSpecified = value;
                this.RaisePropertyChanged("ratingSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public string reasonnotinterested {
            get {
                return this.reasonnotinterestedField;
            }
            set {
                this.reasonnotinterestedField = value;
                this.RaisePropertyChanged("reasonnotinterested");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public lead_sector sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
                this.RaisePropertyChanged("sector");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sectorSpecified {
            get {
                return this.sectorFieldSpecified;
            }
            set {
                this.sectorFieldSpecified = value;
                this.RaisePropertyChanged("sectorSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public lead_source source {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public lead_stage stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool stageSpecified {
            get {
                return this.stageFieldSpecified;
            }
            set {
                this.stageFieldSpecified = value;
                this.RaisePropertyChanged("stageSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public lead_status status {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public lead_type type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
                this.RaisePropertyChanged("typeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=55)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=56)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=57)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=58)]
        public int waveitemid {
            get {
                return this.waveitemidField;
            }
            set {
                this.waveitemidField = value;
                this.RaisePropertyChanged("waveitemid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=59)]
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
