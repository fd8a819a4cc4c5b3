using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System;
using System.Xml.Schema;


namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [Serializable]
    public class solutionlink : ewarebase {
        private int solnlinkidField;
        
        private bool solnlinkidFieldSpecified;
        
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
        
        private int soln_solutionidField;
        
        private bool soln_solutionidFieldSpecified;
        
        private int case_caseidField;
        
        private bool case_caseidFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int solnlinkid {
            get {
                return this.solnlinkidField;
            }
            set {
                this.solnlinkidField = value;
                this.RaisePropertyChanged("solnlinkid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool solnlinkidSpecified {
            get {
                return this.solnlinkidFieldSpecified;
            }
            set {
                this.solnlinkidFieldSpecified = value;
                this.RaisePropertyChanged("solnlinkidSpecified");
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
        public int soln_solutionid {
            get {
                return this.soln_solutionidField;
            }
            set {
                this.soln_solutionidField = value;
                this.RaisePropertyChanged("soln_solutionid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool soln_solutionidSpecified {
            get {
                return this.soln_solutionidFieldSpecified;
            }
            set {
                this.soln_solutionidFieldSpecified = value;
                this.RaisePropertyChanged("soln_solutionidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int case_caseid {
            get {
                return this.case_caseidField;
            }
            set {
                this.case_caseidField = value;
                this.RaisePropertyChanged("case_caseid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool case_caseidSpecified {
            get {
                return this.case_caseidFieldSpecified;
            }
            set {
                this.case_caseidFieldSpecified = value;
                this.RaisePropertyChanged("case_caseidSpecified");
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [Serializable]
    public class slaseverity : ewarebase {
        private int severityidField;
        
        private bool severityidFieldSpecified;
        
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
        
        private int slaidField;
        
        private bool slaidFieldSpecified;
        
        private string severityField;
        
        private double closeinField;
        
        private bool closeinFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int severityid {
            get {
                return this.severityidField;
            }
            set {
                this.severityidField = value;
                this.RaisePropertyChanged("severityid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool severityidSpecified {
            get {
                return this.severityidFieldSpecified;
            }
            set {
                this.severityidFieldSpecified = value;
                this.RaisePropertyChanged("severityidSpecified");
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
        public int slaid {
            get {
                return this.slaidField;
            }
            set {
                this.slaidField = value;
                this.RaisePropertyChanged("slaid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool slaidSpecified {
            get {
                return this.slaidFieldSpecified;
            }
            set {
                this.slaidFieldSpecified = value;
                this.RaisePropertyChanged("slaidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string severity {
            get {
                return this.severityField;
            }
            set {
                this.severityField = value;
                this.RaisePropertyChanged("severity");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public double closein {
            get {
                return this.closeinField;
            }
            set {
                this.closeinField = value;
                this.RaisePropertyChanged("closein");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closeinSpecified {
            get {
                return this.closeinFieldSpecified;
            }
            set {
                this.closeinFieldSpecified = value;
                this.RaisePropertyChanged("closeinSpecified");
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [Serializable]
    public class slaaction : ewarebase {
        private int actionidField;
        
        private bool actionidFieldSpecified;
        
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
        
        private int severityidField;
        
        private bool severityidFieldSpecified;
        
        private double actionField;
        
        private bool actionFieldSpecified;
        
        private int slaactionidField;
        
        private bool slaactionidFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int actionid {
            get {
                return this.actionidField;
            }
            set {
                this.actionidField = value;
                this.RaisePropertyChanged("actionid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool actionidSpecified {
            get {
                return this.actionidFieldSpecified;
            }
            set {
                this.actionidFieldSpecified = value;
                this.RaisePropertyChanged("actionidSpecified");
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
        public int severityid {
            get {
                return this.severityidField;
            }
            set {
                this.severityidField = value;
                this.RaisePropertyChanged("severityid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool severityidSpecified {
            get {
                return this.severityidFieldSpecified;
            }
            set {
                this.severityidFieldSpecified = value;
                this.RaisePropertyChanged("severityidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public double action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
                this.RaisePropertyChanged("action");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool actionSpecified {
            get {
                return this.actionFieldSpecified;
            }
            set {
                this.actionFieldSpecified = value;
                this.RaisePropertyChanged("actionSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int slaactionid {
            get {
                return this.slaactionidField;
            }
            set {
                this.slaactionidField = value;
                this.RaisePropertyChanged("slaactionid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool slaactionidSpecified {
            get {
                return this.slaactionidFieldSpecified;
            }
            set {
                this.slaactionidFieldSpecified = value;
                this.RaisePropertyChanged("slaactionidSpecified");
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [Serializable]
    public class rolluphistory : ewarebase {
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
        
        private int thishistoryidField;
        
        private bool thishistoryidFieldSpecified;
        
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
        
        private int useridField;
        
        private bool useridFieldSpecified;
        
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
        public int thishistoryid {
            get {
                return this.thishistoryidField;
            }
            set {
                this.thishistoryidField = value;
                this.RaisePropertyChanged("thishistoryid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool thishistoryidSpecified {
            get {
                return this.thishistoryidFieldSpecified;
            }
            set {
                this.thishistoryidFieldSpecified = value;
                this.RaisePropertyChanged("thishistoryidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public System.DateTime submittedon {
            get {
                return this.submittedonField;
            }
            set {
                this.submittedonField = value;
                this.RaisePropertyChanged("submittedon");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int currencyid {
            get {
                return this.currencyidField;
            }
            set {
                this.currencyidField = value;
                this.RaisePropertyChanged("currencyid");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public double quota {
            get {
                return this.quotaField;
            }
            set {
                this.quotaField = value;
                this.RaisePropertyChanged("quota");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public double likely {
            get {
                return this.likelyField;
            }
            set {
                this.likelyField = value;
                this.RaisePropertyChanged("likely");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public double commit {
            get {
                return this.commitField;
            }
            set {
                this.commitField = value;
                this.RaisePropertyChanged("commit");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public double bestcase {
            get {
                return this.bestcaseField;
            }
            set {
                this.bestcaseField = value;
                this.RaisePropertyChanged("bestcase");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public double mgr_likely {
            get {
                return this.mgr_likelyField;
            }
            set {
                this.mgr_likelyField = value;
                this.RaisePropertyChanged("mgr_likely");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public double mgr_commit {
            get {
                return this.mgr_commitField;
            }
            set {
                this.mgr_commitField = value;
                this.RaisePropertyChanged("mgr_commit");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public double mgr_bestcase {
            get {
                return this.mgr_bestcaseField;
            }
            set {
                this.mgr_bestcaseField = value;
                this.RaisePropertyChanged("mgr_bestcase");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int userid {
            get {
                return this.useridField;
            }
            set {
                this.useridField = value;
                this.RaisePropertyChanged("userid");
            }
        }
        
        /// <remarks/>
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
    }
}
