namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class opportunityprogress : ewarebase {
        
        private int opportunityprogressidField;

        private bool opportunityprogressidFieldSpecified;

        private int opportunityidField;

        private bool opportunityidFieldSpecified;

        private int assigneduseridField;

        private bool assigneduseridFieldSpecified;

        private int channelidField;

        private bool channelidFieldSpecified;

        private string statusField;

        private string stageField;

        private double forecastField;

        private bool forecastFieldSpecified;

        private int certaintyField;

        private bool certaintyFieldSpecified;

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

        private string descriptionField;

        private string productField;

        private int forecast_cidField;

        private bool forecast_cidFieldSpecified;

        private int durationField;

        private bool durationFieldSpecified;

        private System.DateTime sladateupdatedField;

        private bool sladateupdatedFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int opportunityprogressid {
            get {
                return this.opportunityprogressidField;
            }
            set {
                this.opportunityprogressidField = value;
                this.RaisePropertyChanged("opportunityprogressid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool opportunityprogressidSpecified {
            get {
                return this.opportunityprogressidFieldSpecified;
            }
            set {
                this.opportunityprogressidFieldSpecified = value;
                this.RaisePropertyChanged("opportunityprogressidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string progressnote {
            get {
                return this.progressnoteField;
            }
            set {
                this.progressnoteField = value;
                this.RaisePropertyChanged("progressnote");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
                this.RaisePropertyChanged("product");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("duration");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public System.DateTime sladateupdated {
            get {
                return this.sladateupdatedField;
            }
            set {
                this.sladateupdatedField = value;
                this.RaisePropertyChanged("sladateupdated");
            }
        }
        
        /// <remarks/>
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
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class opportunityhistory : ewarebase {
        
        private int historyidField;

        private bool historyidFieldSpecified;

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

        private int forecasthistoryidField;

        private bool forecasthistoryidFieldSpecified;

        private int forecastidField;

        private bool forecastidFieldSpecified;

        private string statusField;

        private string stageField;

        private string descriptionField;

        private string nameField;

        private int primarycompanyidField;

        private bool primarycompanyidFieldSpecified;

        private double forecastField;

        private bool forecastFieldSpecified;

        private int forecast_cidField;

        private bool forecast_cidFieldSpecified;

        private int certaintyField;

        private bool certaintyFieldSpecified;

        private double weightedField;

        private bool weightedFieldSpecified;

        private System.DateTime targetcloseField;

        private bool targetcloseFieldSpecified;

        private string scenarioField;

        private int progressidField;

        private bool progressidFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int historyid {
            get {
                return this.historyidField;
            }
            set {
                this.historyidField = value;
                this.RaisePropertyChanged("historyid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool historyidSpecified {
            get {
                return this.historyidFieldSpecified;
            }
            set {
                this.historyidFieldSpecified = value;
                this.RaisePropertyChanged("historyidSpecified");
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
        public int forecasthistoryid {
            get {
                return this.forecasthistoryidField;
            }
            set {
                this.forecasthistoryidField = value;
                this.RaisePropertyChanged("forecasthistoryid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forecasthistoryidSpecified {
            get {
                return this.forecasthistoryidFieldSpecified;
            }
            set {
                this.forecasthistoryidFieldSpecified = value;
                this.RaisePropertyChanged("forecasthistoryidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int forecastid {
            get {
                return this.forecastidField;
            }
            set {
                this.forecastidField = value;
                this.RaisePropertyChanged("forecastid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool forecastidSpecified {
            get {
                return this.forecastidFieldSpecified;
            }
            set {
                this.forecastidFieldSpecified = value;
                this.RaisePropertyChanged("forecastidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public double weighted {
            get {
                return this.weightedField;
            }
            set {
                this.weightedField = value;
                this.RaisePropertyChanged("weighted");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool weightedSpecified {
            get {
                return this.weightedFieldSpecified;
            }
            set {
                this.weightedFieldSpecified = value;
                this.RaisePropertyChanged("weightedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string scenario {
            get {
                return this.scenarioField;
            }
            set {
                this.scenarioField = value;
                this.RaisePropertyChanged("scenario");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int progressid {
            get {
                return this.progressidField;
            }
            set {
                this.progressidField = value;
                this.RaisePropertyChanged("progressid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool progressidSpecified {
            get {
                return this.progressidFieldSpecified;
            }
            set {
                this.progressidFieldSpecified = value;
                this.RaisePropertyChanged("progressidSpecified");
            }
        }
    }
}
