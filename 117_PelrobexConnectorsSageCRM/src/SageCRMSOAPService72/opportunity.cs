namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class opportunity : ewarebase {
        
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
        
        private string decisiontimeframeField;
        
        private string descriptionField;
        
        private double forecastField;
        
        private bool forecastFieldSpecified;
        
        private int forecast_cidField;
        
        private bool forecast_cidFieldSpecified;
        
        private int leadidField;
        
        private bool leadidFieldSpecified;
        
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
        
        private string priorityField;
        
        private string productField;
        
        private string scenarioField;
        
        private string secterrField;
        
        private string smssentField;
        
        private string sourceField;
        
        private string stageField;
        
        private string statusField;
        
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
        
        private string typeField;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string decisiontimeframe {
            get {
                return this.decisiontimeframeField;
            }
            set {
                this.decisiontimeframeField = value;
                this.RaisePropertyChanged("decisiontimeframe");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public double forecast {
            get {
                return this.forecastField;
            }
            set {
                this.forecastField = value;
                this.RaisePropertyChanged("forecast");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int forecast_cid {
            get {
                return this.forecast_cidField;
            }
            set {
                this.forecast_cidField = value;
                this.RaisePropertyChanged("forecast_cid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public double nodiscamtsum {
            get {
                return this.nodiscamtsumField;
            }
            set {
                this.nodiscamtsumField = value;
                this.RaisePropertyChanged("nodiscamtsum");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int nodiscamtsum_cid {
            get {
                return this.nodiscamtsum_cidField;
            }
            set {
                this.nodiscamtsum_cidField = value;
                this.RaisePropertyChanged("nodiscamtsum_cid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
                this.RaisePropertyChanged("note");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int primaryaccountid {
            get {
                return this.primaryaccountidField;
            }
            set {
                this.primaryaccountidField = value;
                this.RaisePropertyChanged("primaryaccountid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
                this.RaisePropertyChanged("product");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string scenario {
            get {
                return this.scenarioField;
            }
            set {
                this.scenarioField = value;
                this.RaisePropertyChanged("scenario");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string smssent {
            get {
                return this.smssentField;
            }
            set {
                this.smssentField = value;
                this.RaisePropertyChanged("smssent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
                this.RaisePropertyChanged("source");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public System.DateTime targetclose {
            get {
                return this.targetcloseField;
            }
            set {
                this.targetcloseField = value;
                this.RaisePropertyChanged("targetclose");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public double total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
                this.RaisePropertyChanged("total");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public int total_cid {
            get {
                return this.total_cidField;
            }
            set {
                this.total_cidField = value;
                this.RaisePropertyChanged("total_cid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public double totalorders {
            get {
                return this.totalordersField;
            }
            set {
                this.totalordersField = value;
                this.RaisePropertyChanged("totalorders");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public int totalorders_cid {
            get {
                return this.totalorders_cidField;
            }
            set {
                this.totalorders_cidField = value;
                this.RaisePropertyChanged("totalorders_cid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public double totalquotes {
            get {
                return this.totalquotesField;
            }
            set {
                this.totalquotesField = value;
                this.RaisePropertyChanged("totalquotes");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int totalquotes_cid {
            get {
                return this.totalquotes_cidField;
            }
            set {
                this.totalquotes_cidField = value;
                this.RaisePropertyChanged("totalquotes_cid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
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
