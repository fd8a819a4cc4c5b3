namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class caseprogress : ewarebase {
        
        private int caseprogressidField;
        
        private bool caseprogressidFieldSpecified;
        
        private int caseidField;
        
        private bool caseidFieldSpecified;
        
        private int assigneduseridField;
        
        private bool assigneduseridFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private string problemtypeField;
        
        private string solutiontypeField;
        
        private string problemnoteField;
        
        private string solutionnoteField;
        
        private System.DateTime openedField;
        
        private bool openedFieldSpecified;
        
        private int openedbyField;
        
        private bool openedbyFieldSpecified;
        
        private System.DateTime closedField;
        
        private bool closedFieldSpecified;
        
        private int closedbyField;
        
        private bool closedbyFieldSpecified;
        
        private string statusField;
        
        private string stageField;
        
        private string priorityField;
        
        private System.DateTime targetcloseField;
        
        private bool targetcloseFieldSpecified;
        
        private string progressnoteField;
        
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
        
        private System.DateTime notifytimeField;
        
        private bool notifytimeFieldSpecified;
        
        private int primarypersonidField;
        
        private bool primarypersonidFieldSpecified;
        
        private System.DateTime sladateupdatedField;
        
        private bool sladateupdatedFieldSpecified;
        
        private int durationField;
        
        private bool durationFieldSpecified;
        
        private string slaidField;
        
        private string slaseverityField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int caseprogressid {
            get {
                return this.caseprogressidField;
            }
            set {
                this.caseprogressidField = value;
                this.RaisePropertyChanged("caseprogressid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool caseprogressidSpecified {
            get {
                return this.caseprogressidFieldSpecified;
            }
            set {
                this.caseprogressidFieldSpecified = value;
                this.RaisePropertyChanged("caseprogressidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string problemtype {
            get {
                return this.problemtypeField;
            }
            set {
                this.problemtypeField = value;
                this.RaisePropertyChanged("problemtype");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string solutiontype {
            get {
                return this.solutiontypeField;
            }
            set {
                this.solutiontypeField = value;
                this.RaisePropertyChanged("solutiontype");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string problemnote {
            get {
                return this.problemnoteField;
            }
            set {
                this.problemnoteField = value;
                this.RaisePropertyChanged("problemnote");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string solutionnote {
            get {
                return this.solutionnoteField;
            }
            set {
                this.solutionnoteField = value;
                this.RaisePropertyChanged("solutionnote");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int openedby {
            get {
                return this.openedbyField;
            }
            set {
                this.openedbyField = value;
                this.RaisePropertyChanged("openedby");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedbySpecified {
            get {
                return this.openedbyFieldSpecified;
            }
            set {
                this.openedbyFieldSpecified = value;
                this.RaisePropertyChanged("openedbySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int closedby {
            get {
                return this.closedbyField;
            }
            set {
                this.closedbyField = value;
                this.RaisePropertyChanged("closedby");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closedbySpecified {
            get {
                return this.closedbyFieldSpecified;
            }
            set {
                this.closedbyFieldSpecified = value;
                this.RaisePropertyChanged("closedbySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string progressnote {
            get {
                return this.progressnoteField;
            }
            set {
                this.progressnoteField = value;
                this.RaisePropertyChanged("progressnote");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public System.DateTime sladateupdated {
            get {
                return this.sladateupdatedField;
            }
            set {
                this.sladateupdatedField = value;
                this.RaisePropertyChanged("sladateupdated");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sladateupdatedSpecified {
            get {
                return this.sladateupdatedFieldSpecified;
            }
            set {
                this.sladateupdatedFieldSpecified = value;
                this.RaisePropertyChanged("sladateupdatedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public int duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("duration");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool durationSpecified {
            get {
                return this.durationFieldSpecified;
            }
            set {
                this.durationFieldSpecified = value;
                this.RaisePropertyChanged("durationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string slaid {
            get {
                return this.slaidField;
            }
            set {
                this.slaidField = value;
                this.RaisePropertyChanged("slaid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string slaseverity {
            get {
                return this.slaseverityField;
            }
            set {
                this.slaseverityField = value;
                this.RaisePropertyChanged("slaseverity");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class calllisttracker : ewarebase {
        
        private int trackidField;
        
        private bool trackidFieldSpecified;
        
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
        
        private int callsidField;
        
        private bool callsidFieldSpecified;
        
        private int waveitemidField;
        
        private bool waveitemidFieldSpecified;
        
        private int assignedtouserField;
        
        private bool assignedtouserFieldSpecified;
        
        private System.DateTime callstartedField;
        
        private bool callstartedFieldSpecified;
        
        private int durationField;
        
        private bool durationFieldSpecified;
        
        private string reasonfinishedField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int trackid {
            get {
                return this.trackidField;
            }
            set {
                this.trackidField = value;
                this.RaisePropertyChanged("trackid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool trackidSpecified {
            get {
                return this.trackidFieldSpecified;
            }
            set {
                this.trackidFieldSpecified = value;
                this.RaisePropertyChanged("trackidSpecified");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int callsid {
            get {
                return this.callsidField;
            }
            set {
                this.callsidField = value;
                this.RaisePropertyChanged("callsid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int assignedtouser {
            get {
                return this.assignedtouserField;
            }
            set {
                this.assignedtouserField = value;
                this.RaisePropertyChanged("assignedtouser");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public System.DateTime callstarted {
            get {
                return this.callstartedField;
            }
            set {
                this.callstartedField = value;
                this.RaisePropertyChanged("callstarted");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callstartedSpecified {
            get {
                return this.callstartedFieldSpecified;
            }
            set {
                this.callstartedFieldSpecified = value;
                this.RaisePropertyChanged("callstartedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("duration");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool durationSpecified {
            get {
                return this.durationFieldSpecified;
            }
            set {
                this.durationFieldSpecified = value;
                this.RaisePropertyChanged("durationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string reasonfinished {
            get {
                return this.reasonfinishedField;
            }
            set {
                this.reasonfinishedField = value;
                this.RaisePropertyChanged("reasonfinished");
            }
        }
    }
}
