namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class communication : ewarebase {
        
        private string actionField;
        
        private string bccField;
        
        private int caseidField;
        
        private bool caseidFieldSpecified;
        
        private string ccField;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private int communicationidField;
        
        private bool communicationidFieldSpecified;
        
        private System.DateTime completedtimeField;
        
        private bool completedtimeFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private string crmonlyField;
        
        private System.DateTime datetimeField;
        
        private bool datetimeFieldSpecified;
        
        private string descriptionField;
        
        private string docdirField;
        
        private string docnameField;
        
        private string emailField;
        
        private string emaillinkscreatedField;
        
        private string exceptionField;
        
        private string fromField;
        
        private string hasattachmentsField;
        
        private string isalldayeventField;
        
        private string ishtmlField;
        
        private int isreplytomsgidField;
        
        private bool isreplytomsgidFieldSpecified;
        
        private string isstubField;
        
        private int leadidField;
        
        private bool leadidFieldSpecified;
        
        private string locationField;
        
        private string meetingidField;
        
        private int messageidField;
        
        private bool messageidFieldSpecified;
        
        private string noteField;
        
        private string notifydeltaField;
        
        private System.DateTime notifytimeField;
        
        private bool notifytimeFieldSpecified;
        
        private int opportunityidField;
        
        private bool opportunityidFieldSpecified;
        
        private int orderidField;
        
        private bool orderidFieldSpecified;
        
        private string organizerField;
        
        private System.DateTime originaldatetimeField;
        
        private bool originaldatetimeFieldSpecified;
        
        private System.DateTime originaltodatetimeField;
        
        private bool originaltodatetimeFieldSpecified;
        
        private string outcomeField;
        
        private string outlookidField;
        
        private int percentcompleteField;
        
        private bool percentcompleteFieldSpecified;
        
        private string priorityField;
        
        private string privateField;
        
        private int quoteidField;
        
        private bool quoteidFieldSpecified;
        
        private int recurrenceidField;
        
        private bool recurrenceidFieldSpecified;
        
        private string replytoField;
        
        private string secterrField;
        
        private string smsmessagesentField;
        
        private string smsnotificationField;
        
        private int solutionidField;
        
        private bool solutionidFieldSpecified;
        
        private string statusField;
        
        private string subjectField;
        
        private int targetlistidField;
        
        private bool targetlistidFieldSpecified;
        
        private string taskreminderField;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private string toField;
        
        private System.DateTime todatetimeField;
        
        private bool todatetimeFieldSpecified;
        
        private string typeField;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
        private System.Nullable<int> useridField;
        
        private bool useridFieldSpecified;
        
        private System.Nullable<int> companyidField;
        
        private bool companyidFieldSpecified;
        
        private System.Nullable<int> personidField;
        
        private bool personidFieldSpecified;
        
        private System.Nullable<int> addressidField;
        
        private bool addressidFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
                this.RaisePropertyChanged("action");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string bcc {
            get {
                return this.bccField;
            }
            set {
                this.bccField = value;
                this.RaisePropertyChanged("bcc");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int caseid {
            get {
                return this.caseidField;
            }
            set {
                this.caseidField = value;
                this.RaisePropertyChanged("caseid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool caseidSpecified {
            get {
                return this.caseidFieldSpecified;
            }
            set {
                this.caseidFieldSpecified = value;
                this.RaisePropertyChanged("caseidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string cc {
            get {
                return this.ccField;
            }
            set {
                this.ccField = value;
                this.RaisePropertyChanged("cc");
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
        public int communicationid {
            get {
                return this.communicationidField;
            }
            set {
                this.communicationidField = value;
                this.RaisePropertyChanged("communicationid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool communicationidSpecified {
            get {
                return this.communicationidFieldSpecified;
            }
            set {
                this.communicationidFieldSpecified = value;
                this.RaisePropertyChanged("communicationidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime completedtime {
            get {
                return this.completedtimeField;
            }
            set {
                this.completedtimeField = value;
                this.RaisePropertyChanged("completedtime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool completedtimeSpecified {
            get {
                return this.completedtimeFieldSpecified;
            }
            set {
                this.completedtimeFieldSpecified = value;
                this.RaisePropertyChanged("completedtimeSpecified");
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
        public string crmonly {
            get {
                return this.crmonlyField;
            }
            set {
                this.crmonlyField = value;
                this.RaisePropertyChanged("crmonly");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public System.DateTime datetime {
            get {
                return this.datetimeField;
            }
            set {
                this.datetimeField = value;
                this.RaisePropertyChanged("datetime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datetimeSpecified {
            get {
                return this.datetimeFieldSpecified;
            }
            set {
                this.datetimeFieldSpecified = value;
                this.RaisePropertyChanged("datetimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string docdir {
            get {
                return this.docdirField;
            }
            set {
                this.docdirField = value;
                this.RaisePropertyChanged("docdir");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string docname {
            get {
                return this.docnameField;
            }
            set {
                this.docnameField = value;
                this.RaisePropertyChanged("docname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("email");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string emaillinkscreated {
            get {
                return this.emaillinkscreatedField;
            }
            set {
                this.emaillinkscreatedField = value;
                this.RaisePropertyChanged("emaillinkscreated");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string exception {
            get {
                return this.exceptionField;
            }
            set {
                this.exceptionField = value;
                this.RaisePropertyChanged("exception");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string from {
            get {
                return this.fromField;
            }
            set {
                this.fromField = value;
                this.RaisePropertyChanged("from");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string hasattachments {
            get {
                return this.hasattachmentsField;
            }
            set {
                this.hasattachmentsField = value;
                this.RaisePropertyChanged("hasattachments");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string isalldayevent {
            get {
                return this.isalldayeventField;
            }
            set {
                this.isalldayeventField = value;
                this.RaisePropertyChanged("isalldayevent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string ishtml {
            get {
                return this.ishtmlField;
            }
            set {
                this.ishtmlField = value;
                this.RaisePropertyChanged("ishtml");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int isreplytomsgid {
            get {
                return this.isreplytomsgidField;
            }
            set {
                this.isreplytomsgidField = value;
                this.RaisePropertyChanged("isreplytomsgid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isreplytomsgidSpecified {
            get {
                return this.isreplytomsgidFieldSpecified;
            }
            set {
                this.isreplytomsgidFieldSpecified = value;
                this.RaisePropertyChanged("isreplytomsgidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string isstub {
            get {
                return this.isstubField;
            }
            set {
                this.isstubField = value;
                this.RaisePropertyChanged("isstub");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
                this.RaisePropertyChanged("location");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string meetingid {
            get {
                return this.meetingidField;
            }
            set {
                this.meetingidField = value;
                this.RaisePropertyChanged("meetingid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public int messageid {
            get {
                return this.messageidField;
            }
            set {
                this.messageidField = value;
                this.RaisePropertyChanged("messageid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool messageidSpecified {
            get {
                return this.messageidFieldSpecified;
            }
            set {
                this.messageidFieldSpecified = value;
                this.RaisePropertyChanged("messageidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
                this.RaisePropertyChanged("note");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string notifydelta {
            get {
                return this.notifydeltaField;
            }
            set {
                this.notifydeltaField = value;
                this.RaisePropertyChanged("notifydelta");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public int orderid {
            get {
                return this.orderidField;
            }
            set {
                this.orderidField = value;
                this.RaisePropertyChanged("orderid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool orderidSpecified {
            get {
                return this.orderidFieldSpecified;
            }
            set {
                this.orderidFieldSpecified = value;
                this.RaisePropertyChanged("orderidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string organizer {
            get {
                return this.organizerField;
            }
            set {
                this.organizerField = value;
                this.RaisePropertyChanged("organizer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public System.DateTime originaldatetime {
            get {
                return this.originaldatetimeField;
            }
            set {
                this.originaldatetimeField = value;
                this.RaisePropertyChanged("originaldatetime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool originaldatetimeSpecified {
            get {
                return this.originaldatetimeFieldSpecified;
            }
            set {
                this.originaldatetimeFieldSpecified = value;
                this.RaisePropertyChanged("originaldatetimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public System.DateTime originaltodatetime {
            get {
                return this.originaltodatetimeField;
            }
            set {
                this.originaltodatetimeField = value;
                this.RaisePropertyChanged("originaltodatetime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool originaltodatetimeSpecified {
            get {
                return this.originaltodatetimeFieldSpecified;
            }
            set {
                this.originaltodatetimeFieldSpecified = value;
                this.RaisePropertyChanged("originaltodatetimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string outcome {
            get {
                return this.outcomeField;
            }
            set {
                this.outcomeField = value;
                this.RaisePropertyChanged("outcome");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string outlookid {
            get {
                return this.outlookidField;
            }
            set {
                this.outlookidField = value;
                this.RaisePropertyChanged("outlookid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int percentcomplete {
            get {
                return this.percentcompleteField;
            }
            set {
                this.percentcompleteField = value;
                this.RaisePropertyChanged("percentcomplete");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool percentcompleteSpecified {
            get {
                return this.percentcompleteFieldSpecified;
            }
            set {
                this.percentcompleteFieldSpecified = value;
                this.RaisePropertyChanged("percentcompleteSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public string priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public string @private {
            get {
                return this.privateField;
            }
            set {
                this.privateField = value;
                this.RaisePropertyChanged("private");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public int quoteid {
            get {
                return this.quoteidField;
            }
            set {
                this.quoteidField = value;
                this.RaisePropertyChanged("quoteid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quoteidSpecified {
            get {
                return this.quoteidFieldSpecified;
            }
            set {
                this.quoteidFieldSpecified = value;
                this.RaisePropertyChanged("quoteidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public int recurrenceid {
            get {
                return this.recurrenceidField;
            }
            set {
                this.recurrenceidField = value;
                this.RaisePropertyChanged("recurrenceid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recurrenceidSpecified {
            get {
                return this.recurrenceidFieldSpecified;
            }
            set {
                this.recurrenceidFieldSpecified = value;
                this.RaisePropertyChanged("recurrenceidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public string replyto {
            get {
                return this.replytoField;
            }
            set {
                this.replytoField = value;
                this.RaisePropertyChanged("replyto");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public string secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public string smsmessagesent {
            get {
                return this.smsmessagesentField;
            }
            set {
                this.smsmessagesentField = value;
                this.RaisePropertyChanged("smsmessagesent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public string smsnotification {
            get {
                return this.smsnotificationField;
            }
            set {
                this.smsnotificationField = value;
                this.RaisePropertyChanged("smsnotification");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public int solutionid {
            get {
                return this.solutionidField;
            }
            set {
                this.solutionidField = value;
                this.RaisePropertyChanged("solutionid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool solutionidSpecified {
            get {
                return this.solutionidFieldSpecified;
            }
            set {
                this.solutionidFieldSpecified = value;
                this.RaisePropertyChanged("solutionidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public string subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
                this.RaisePropertyChanged("subject");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public int targetlistid {
            get {
                return this.targetlistidField;
            }
            set {
                this.targetlistidField = value;
                this.RaisePropertyChanged("targetlistid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool targetlistidSpecified {
            get {
                return this.targetlistidFieldSpecified;
            }
            set {
                this.targetlistidFieldSpecified = value;
                this.RaisePropertyChanged("targetlistidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public string taskreminder {
            get {
                return this.taskreminderField;
            }
            set {
                this.taskreminderField = value;
                this.RaisePropertyChanged("taskreminder");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public string to {
            get {
                return this.toField;
            }
            set {
                this.toField = value;
                this.RaisePropertyChanged("to");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public System.DateTime todatetime {
            get {
                return this.todatetimeField;
            }
            set {
                this.todatetimeField = value;
                this.RaisePropertyChanged("todatetime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool todatetimeSpecified {
            get {
                return this.todatetimeFieldSpecified;
            }
            set {
                this.todatetimeFieldSpecified = value;
                this.RaisePropertyChanged("todatetimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=58)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=59)]
        public System.Nullable<int> userid {
            get {
                return this.useridField;
            }
            set {
                this.useridField = value;
                this.RaisePropertyChanged("userid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool useridSpecified {
            get {
                return this.useridFieldSpecified;
            }
            set {
                this.useridFieldSpecified = value;
                this.RaisePropertyChanged("useridSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=60)]
        public System.Nullable<int> companyid {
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=61)]
        public System.Nullable<int> personid {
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=62)]
        public System.Nullable<int> addressid {
            get {
                return this.addressidField;
            }
            set {
                this.addressidField = value;
                this.RaisePropertyChanged("addressid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool addressidSpecified {
            get {
                return this.addressidFieldSpecified;
            }
            set {
                this.addressidFieldSpecified = value;
                this.RaisePropertyChanged("addressidSpecified");
            }
        }
    }
}
