namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class forecasthistory : ewarebase {
        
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
        
        private int forecastidField;
        
        private bool forecastidFieldSpecified;
        
        private System.DateTime submittedonField;
        
        private bool submittedonFieldSpecified;
        
        private int currencyidField;
        
        private bool currencyidFieldSpecified;
        
        private double quotaField;
        
        private bool quotaFieldSpecified;
        
        private double likelyField;
        
        private bool likelyFieldSpecified;
        
        private double commitField;
        
        private bool commitFieldSpecified;
        
        private double bestcaseField;
        
        private bool bestcaseFieldSpecified;
        
        private double mgr_likelyField;
        
        private bool mgr_likelyFieldSpecified;
        
        private double mgr_commitField;
        
        private bool mgr_commitFieldSpecified;
        
        private double mgr_bestcaseField;
        
        private bool mgr_bestcaseFieldSpecified;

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
        public int forecastid {
            get {
                return this.forecastidField;
            }
            set {
                this.forecastidField = value;
                this.RaisePropertyChanged("forecastid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public System.DateTime submittedon {
            get {
                return this.submittedonField;
            }
            set {
                this.submittedonField = value;
                this.RaisePropertyChanged("submittedon");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool submittedonSpecified {
            get {
                return this.submittedonFieldSpecified;
            }
            set {
                this.submittedonFieldSpecified = value;
                this.RaisePropertyChanged("submittedonSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int currencyid {
            get {
                return this.currencyidField;
            }
            set {
                this.currencyidField = value;
                this.RaisePropertyChanged("currencyid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currencyidSpecified {
            get {
                return this.currencyidFieldSpecified;
            }
            set {
                this.currencyidFieldSpecified = value;
                this.RaisePropertyChanged("currencyidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public double quota {
            get {
                return this.quotaField;
            }
            set {
                this.quotaField = value;
                this.RaisePropertyChanged("quota");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quotaSpecified {
            get {
                return this.quotaFieldSpecified;
            }
            set {
                this.quotaFieldSpecified = value;
                this.RaisePropertyChanged("quotaSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public double likely {
            get {
                return this.likelyField;
            }
            set {
                this.likelyField = value;
                this.RaisePropertyChanged("likely");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool likelySpecified {
            get {
                return this.likelyFieldSpecified;
            }
            set {
                this.likelyFieldSpecified = value;
                this.RaisePropertyChanged("likelySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public double commit {
            get {
                return this.commitField;
            }
            set {
                this.commitField = value;
                this.RaisePropertyChanged("commit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool commitSpecified {
            get {
                return this.commitFieldSpecified;
            }
            set {
                this.commitFieldSpecified = value;
                this.RaisePropertyChanged("commitSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public double bestcase {
            get {
                return this.bestcaseField;
            }
            set {
                this.bestcaseField = value;
                this.RaisePropertyChanged("bestcase");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bestcaseSpecified {
            get {
                return this.bestcaseFieldSpecified;
            }
            set {
                this.bestcaseFieldSpecified = value;
                this.RaisePropertyChanged("bestcaseSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public double mgr_likely {
            get {
                return this.mgr_likelyField;
            }
            set {
                this.mgr_likelyField = value;
                this.RaisePropertyChanged("mgr_likely");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mgr_likelySpecified {
            get {
                return this.mgr_likelyFieldSpecified;
            }
            set {
                this.mgr_likelyFieldSpecified = value;
                this.RaisePropertyChanged("mgr_likelySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public double mgr_commit {
            get {
                return this.mgr_commitField;
            }
            set {
                this.mgr_commitField = value;
                this.RaisePropertyChanged("mgr_commit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mgr_commitSpecified {
            get {
                return this.mgr_commitFieldSpecified;
            }
            set {
                this.mgr_commitFieldSpecified = value;
                this.RaisePropertyChanged("mgr_commitSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public double mgr_bestcase {
            get {
                return this.mgr_bestcaseField;
            }
            set {
                this.mgr_bestcaseField = value;
                this.RaisePropertyChanged("mgr_bestcase");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mgr_bestcaseSpecified {
            get {
                return this.mgr_bestcaseFieldSpecified;
            }
            set {
                this.mgr_bestcaseFieldSpecified = value;
                this.RaisePropertyChanged("mgr_bestcaseSpecified");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class forecast : ewarebase {
        
        private int forecastidField;
        
        private bool forecastidFieldSpecified;
        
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
        
        private int rolluptoidField;
        
        private bool rolluptoidFieldSpecified;
        
        private int useridField;
        
        private bool useridFieldSpecified;
        
        private string yearField;
        
        private string quarterField;
        
        private int currencyidField;
        
        private bool currencyidFieldSpecified;
        
        private string monthField;
        
        private double quotaField;
        
        private bool quotaFieldSpecified;
        
        private double likelyField;
        
        private bool likelyFieldSpecified;
        
        private double commitField;
        
        private bool commitFieldSpecified;
        
        private double bestcaseField;
        
        private bool bestcaseFieldSpecified;
        
        private int historyidField;
        
        private bool historyidFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int forecastid {
            get {
                return this.forecastidField;
            }
            set {
                this.forecastidField = value;
                this.RaisePropertyChanged("forecastid");
            }
        }
        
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
        public int rolluptoid {
            get {
                return this.rolluptoidField;
            }
            set {
                this.rolluptoidField = value;
                this.RaisePropertyChanged("rolluptoid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rolluptoidSpecified {
            get {
                return this.rolluptoidFieldSpecified;
            }
            set {
                this.rolluptoidFieldSpecified = value;
                this.RaisePropertyChanged("rolluptoidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int userid {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
                this.RaisePropertyChanged("year");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string quarter {
            get {
                return this.quarterField;
            }
            set {
                this.quarterField = value;
                this.RaisePropertyChanged("quarter");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int currencyid {
            get {
                return this.currencyidField;
            }
            set {
                this.currencyidField = value;
                this.RaisePropertyChanged("currencyid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currencyidSpecified {
            get {
                return this.currencyidFieldSpecified;
            }
            set {
                this.currencyidFieldSpecified = value;
                this.RaisePropertyChanged("currencyidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
                this.RaisePropertyChanged("month");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public double quota {
            get {
                return this.quotaField;
            }
            set {
                this.quotaField = value;
                this.RaisePropertyChanged("quota");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quotaSpecified {
            get {
                return this.quotaFieldSpecified;
            }
            set {
                this.quotaFieldSpecified = value;
                this.RaisePropertyChanged("quotaSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public double likely {
            get {
                return this.likelyField;
            }
            set {
                this.likelyField = value;
                this.RaisePropertyChanged("likely");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool likelySpecified {
            get {
                return this.likelyFieldSpecified;
            }
            set {
                this.likelyFieldSpecified = value;
                this.RaisePropertyChanged("likelySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public double commit {
            get {
                return this.commitField;
            }
            set {
                this.commitField = value;
                this.RaisePropertyChanged("commit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool commitSpecified {
            get {
                return this.commitFieldSpecified;
            }
            set {
                this.commitFieldSpecified = value;
                this.RaisePropertyChanged("commitSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public double bestcase {
            get {
                return this.bestcaseField;
            }
            set {
                this.bestcaseField = value;
                this.RaisePropertyChanged("bestcase");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bestcaseSpecified {
            get {
                return this.bestcaseFieldSpecified;
            }
            set {
                this.bestcaseFieldSpecified = value;
                this.RaisePropertyChanged("bestcaseSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int historyid {
            get {
                return this.historyidField;
            }
            set {
                this.historyidField = value;
                this.RaisePropertyChanged("historyid");
            }
        }
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class fieldsecurity : ewarebase {
        
        private int fldsecuridField;
        
        private bool fldsecuridFieldSpecified;
        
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
        
        private int colpropsidField;
        
        private bool colpropsidFieldSpecified;
        
        private int sectypeField;
        
        private bool sectypeFieldSpecified;
        
        private int recordidField;
        
        private bool recordidFieldSpecified;
        
        private int permissionsField;
        
        private bool permissionsFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int fldsecurid {
            get {
                return this.fldsecuridField;
            }
            set {
                this.fldsecuridField = value;
                this.RaisePropertyChanged("fldsecurid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fldsecuridSpecified {
            get {
                return this.fldsecuridFieldSpecified;
            }
            set {
                this.fldsecuridFieldSpecified = value;
                this.RaisePropertyChanged("fldsecuridSpecified");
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
        public int colpropsid {
            get {
                return this.colpropsidField;
            }
            set {
                this.colpropsidField = value;
                this.RaisePropertyChanged("colpropsid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool colpropsidSpecified {
            get {
                return this.colpropsidFieldSpecified;
            }
            set {
                this.colpropsidFieldSpecified = value;
                this.RaisePropertyChanged("colpropsidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int sectype {
            get {
                return this.sectypeField;
            }
            set {
                this.sectypeField = value;
                this.RaisePropertyChanged("sectype");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sectypeSpecified {
            get {
                return this.sectypeFieldSpecified;
            }
            set {
                this.sectypeFieldSpecified = value;
                this.RaisePropertyChanged("sectypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int recordid {
            get {
                return this.recordidField;
            }
            set {
                this.recordidField = value;
                this.RaisePropertyChanged("recordid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int permissions {
            get {
                return this.permissionsField;
            }
            set {
                this.permissionsField = value;
                this.RaisePropertyChanged("permissions");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool permissionsSpecified {
            get {
                return this.permissionsFieldSpecified;
            }
            set {
                this.permissionsFieldSpecified = value;
                this.RaisePropertyChanged("permissionsSpecified");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class emaillink : ewarebase {
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private int emailidField;
        
        private bool emailidFieldSpecified;
        
        private int entityidField;
        
        private bool entityidFieldSpecified;
        
        private int linkidField;
        
        private bool linkidFieldSpecified;
        
        private int recordidField;
        
        private bool recordidFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private string typeField;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int emailid {
            get {
                return this.emailidField;
            }
            set {
                this.emailidField = value;
                this.RaisePropertyChanged("emailid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool emailidSpecified {
            get {
                return this.emailidFieldSpecified;
            }
            set {
                this.emailidFieldSpecified = value;
                this.RaisePropertyChanged("emailidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int entityid {
            get {
                return this.entityidField;
            }
            set {
                this.entityidField = value;
                this.RaisePropertyChanged("entityid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool entityidSpecified {
            get {
                return this.entityidFieldSpecified;
            }
            set {
                this.entityidFieldSpecified = value;
                this.RaisePropertyChanged("entityidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int linkid {
            get {
                return this.linkidField;
            }
            set {
                this.linkidField = value;
                this.RaisePropertyChanged("linkid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool linkidSpecified {
            get {
                return this.linkidFieldSpecified;
            }
            set {
                this.linkidFieldSpecified = value;
                this.RaisePropertyChanged("linkidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int recordid {
            get {
                return this.recordidField;
            }
            set {
                this.recordidField = value;
                this.RaisePropertyChanged("recordid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
    }
}
