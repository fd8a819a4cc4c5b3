namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class opportunity : ewarebase {
        
        private int assigneduseridField;
        
        private bool assigneduseridFieldSpecified;
        
        private int certaintyField;
        
        private bool certaintyFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private System.DateTime closedField;
        
        private bool closedFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private int currencyField;
        
        private bool currencyFieldSpecified;
        
        private string customerrefField;
        
        private oppo_decisiontimeframe decisiontimeframeField;
        
        private bool decisiontimeframeFieldSpecified;
        
        private string descriptionField;
        
        private int externalidField;
        
        private bool externalidFieldSpecified;
        
        private double forecastField;
        
        private bool forecastFieldSpecified;
        
        private int forecast_cidField;
        
        private bool forecast_cidFieldSpecified;
        
        private int leadidField;
        
        private bool leadidFieldSpecified;
        
        private int linkedoppoField;
        
        private bool linkedoppoFieldSpecified;
        
        private double nodiscamtsumField;
        
        private bool nodiscamtsumFieldSpecified;
        
        private int nodiscamtsum_cidField;
        
        private bool nodiscamtsum_cidFieldSpecified;
        
        private string noteField;
        
        private System.DateTime notifytimeField;
        
        private bool notifytimeFieldSpecified;
        
        private System.DateTime openedField;
        
        private bool openedFieldSpecified;
        
        private int opportunityidField;
        
        private bool opportunityidFieldSpecified;
        
        private int primaryaccountidField;
        
        private bool primaryaccountidFieldSpecified;
        
        private int primarycompanyidField;
        
        private bool primarycompanyidFieldSpecified;
        
        private int primarypersonidField;
        
        private bool primarypersonidFieldSpecified;
        
        private oppo_priority priorityField;
        
        private bool priorityFieldSpecified;
        
        private oppo_product productField;
        
        private bool productFieldSpecified;
        
        private oppo_scenario scenarioField;
        
        private bool scenarioFieldSpecified;
        
        private territorycode secterrField;
        
        private bool secterrFieldSpecified;
        
        private oppo_smssent smssentField;
        
        private bool smssentFieldSpecified;
        
        private oppo_source sourceField;
        
        private bool sourceFieldSpecified;
        
        private oppo_stage stageField;
        
        private bool stageFieldSpecified;
        
        private oppo_status statusField;
        
        private bool statusFieldSpecified;
        
        private System.DateTime targetcloseField;
        
        private bool targetcloseFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private double totalField;
        
        private bool totalFieldSpecified;
        
        private int total_cidField;
        
        private bool total_cidFieldSpecified;
        
        private double totalordersField;
        
        private bool totalordersFieldSpecified;
        
        private int totalorders_cidField;
        
        private bool totalorders_cidFieldSpecified;
        
        private double totalquotesField;
        
        private bool totalquotesFieldSpecified;
        
        private int totalquotes_cidField;
        
        private bool totalquotes_cidFieldSpecified;
        
        private oppo_type typeField;
        
        private bool typeFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int assigneduserid {
            get {
                return this.assigneduseridField;
            }
            set {
                this.assigneduseridField = value;
                this.RaisePropertyChanged("assigneduserid");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int certainty {
            get {
                return this.certaintyField;
            }
            set {
                this.certaintyField = value;
                this.RaisePropertyChanged("certainty");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool certaintySpecified {
            get {
                return this.certaintyFieldSpecified;
            }
            set {
                this.certaintyFieldSpecified = value;
                this.RaisePropertyChanged("certaintySpecified");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("currency");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currencySpecified {
            get {
                return this.currencyFieldSpecified;
            }
            set {
                this.currencyFieldSpecified = value;
                this.RaisePropertyChanged("currencySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string customerref {
            get {
                return this.customerrefField;
            }
            set {
                this.customerrefField = value;
                this.RaisePropertyChanged("customerref");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public oppo_decisiontimeframe decisiontimeframe {
            get {
                return this.decisiontimeframeField;
            }
            set {
                this.decisiontimeframeField = value;
                this.RaisePropertyChanged("decisiontimeframe");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int externalid {
            get {
                return this.externalidField;
            }
            set {
                this.externalidField = value;
                this.RaisePropertyChanged("externalid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool externalidSpecified {
            get {
                return this.externalidFieldSpecified;
            }
            set {
                this.externalidFieldSpecified = value;
                this.RaisePropertyChanged("externalidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public double forecast {
            get {
                return this.forecastField;
            }
            set {
                this.forecastField = value;
                this.RaisePropertyChanged("forecast");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forecastSpecified {
            get {
                return this.forecastFieldSpecified;
            }
            set {
                this.forecastFieldSpecified = value;
                this.RaisePropertyChanged("forecastSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int forecast_cid {
            get {
                return this.forecast_cidField;
            }
            set {
                this.forecast_cidField = value;
                this.RaisePropertyChanged("forecast_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forecast_cidSpecified {
            get {
                return this.forecast_cidFieldSpecified;
            }
            set {
                this.forecast_cidFieldSpecified = value;
                this.RaisePropertyChanged("forecast_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int linkedoppo {
            get {
                return this.linkedoppoField;
            }
            set {
                this.linkedoppoField = value;
                this.RaisePropertyChanged("linkedoppo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool linkedoppoSpecified {
            get {
                return this.linkedoppoFieldSpecified;
            }
            set {
                this.linkedoppoFieldSpecified = value;
                this.RaisePropertyChanged("linkedoppoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public double nodiscamtsum {
            get {
                return this.nodiscamtsumField;
            }
            set {
                this.nodiscamtsumField = value;
                this.RaisePropertyChanged("nodiscamtsum");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nodiscamtsumSpecified {
            get {
                return this.nodiscamtsumFieldSpecified;
            }
            set {
                this.nodiscamtsumFieldSpecified = value;
                this.RaisePropertyChanged("nodiscamtsumSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int nodiscamtsum_cid {
            get {
                return this.nodiscamtsum_cidField;
            }
            set {
                this.nodiscamtsum_cidField = value;
                this.RaisePropertyChanged("nodiscamtsum_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nodiscamtsum_cidSpecified {
            get {
                return this.nodiscamtsum_cidFieldSpecified;
            }
            set {
                this.nodiscamtsum_cidFieldSpecified = value;
                this.RaisePropertyChanged("nodiscamtsum_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
                this.RaisePropertyChanged("note");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public System.DateTime notifytime {
            get {
                return this.notifytimeField;
            }
            set {
                this.notifytimeField = value;
                this.RaisePropertyChanged("notifytime");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public System.DateTime opened {
            get {
                return this.openedField;
            }
            set {
                this.openedField = value;
                this.RaisePropertyChanged("opened");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int opportunityid {
            get {
                return this.opportunityidField;
            }
            set {
                this.opportunityidField = value;
                this.RaisePropertyChanged("opportunityid");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int primaryaccountid {
            get {
                return this.primaryaccountidField;
            }
            set {
                this.primaryaccountidField = value;
                this.RaisePropertyChanged("primaryaccountid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primaryaccountidSpecified {
            get {
                return this.primaryaccountidFieldSpecified;
            }
            set {
                this.primaryaccountidFieldSpecified = value;
                this.RaisePropertyChanged("primaryaccountidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public int primarycompanyid {
            get {
                return this.primarycompanyidField;
            }
            set {
                this.primarycompanyidField = value;
                this.RaisePropertyChanged("primarycompanyid");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public int primarypersonid {
            get {
                return this.primarypersonidField;
            }
            set {
                this.primarypersonidField = value;
                this.RaisePropertyChanged("primarypersonid");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public oppo_priority priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public oppo_product product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
                this.RaisePropertyChanged("product");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productSpecified {
            get {
                return this.productFieldSpecified;
            }
            set {
                this.productFieldSpecified = value;
                this.RaisePropertyChanged("productSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public oppo_scenario scenario {
            get {
                return this.scenarioField;
            }
            set {
                this.scenarioField = value;
                this.RaisePropertyChanged("scenario");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool scenarioSpecified {
            get {
                return this.scenarioFieldSpecified;
            }
            set {
                this.scenarioFieldSpecified = value;
                this.RaisePropertyChanged("scenarioSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public territorycode secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public oppo_smssent smssent {
            get {
                return this.smssentField;
            }
            set {
                this.smssentField = value;
                this.RaisePropertyChanged("smssent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool smssentSpecified {
            get {
                return this.smssentFieldSpecified;
            }
            set {
                this.smssentFieldSpecified = value;
                this.RaisePropertyChanged("smssentSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public oppo_source source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
                this.RaisePropertyChanged("source");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public oppo_stage stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public oppo_status status {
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
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public System.DateTime targetclose {
            get {
                return this.targetcloseField;
            }
            set {
                this.targetcloseField = value;
                this.RaisePropertyChanged("targetclose");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool targetcloseSpecified {
            get {
                return this.targetcloseFieldSpecified;
            }
            set {
                this.targetcloseFieldSpecified = value;
                this.RaisePropertyChanged("targetcloseSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public double total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
                this.RaisePropertyChanged("total");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalSpecified {
            get {
                return this.totalFieldSpecified;
            }
            set {
                this.totalFieldSpecified = value;
                this.RaisePropertyChanged("totalSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public int total_cid {
            get {
                return this.total_cidField;
            }
            set {
                this.total_cidField = value;
                this.RaisePropertyChanged("total_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool total_cidSpecified {
            get {
                return this.total_cidFieldSpecified;
            }
            set {
                this.total_cidFieldSpecified = value;
                this.RaisePropertyChanged("total_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public double totalorders {
            get {
                return this.totalordersField;
            }
            set {
                this.totalordersField = value;
                this.RaisePropertyChanged("totalorders");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalordersSpecified {
            get {
                return this.totalordersFieldSpecified;
            }
            set {
                this.totalordersFieldSpecified = value;
                this.RaisePropertyChanged("totalordersSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int totalorders_cid {
            get {
                return this.totalorders_cidField;
            }
            set {
                this.totalorders_cidField = value;
                this.RaisePropertyChanged("totalorders_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalorders_cidSpecified {
            get {
                return this.totalorders_cidFieldSpecified;
            }
            set {
                this.totalorders_cidFieldSpecified = value;
                this.RaisePropertyChanged("totalorders_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public double totalquotes {
            get {
                return this.totalquotesField;
            }
            set {
                this.totalquotesField = value;
                this.RaisePropertyChanged("totalquotes");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalquotesSpecified {
            get {
                return this.totalquotesFieldSpecified;
            }
            set {
                this.totalquotesFieldSpecified = value;
                this.RaisePropertyChanged("totalquotesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int totalquotes_cid {
            get {
                return this.totalquotes_cidField;
            }
            set {
                this.totalquotes_cidField = value;
                this.RaisePropertyChanged("totalquotes_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalquotes_cidSpecified {
            get {
                return this.totalquotes_cidFieldSpecified;
            }
            set {
                this.totalquotes_cidFieldSpecified = value;
                this.RaisePropertyChanged("totalquotes_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public oppo_type type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public int workflowid {
            get {
                return this.workflowidField;
            }
            set {
                this.workflowidField = value;
                this.RaisePropertyChanged("workflowid");
            }
        }
        
        /// <remarks/>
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
