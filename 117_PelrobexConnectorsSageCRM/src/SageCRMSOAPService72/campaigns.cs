using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Xml;
using System.ServiceModel;

namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class campaigns : ewarebase {
        
        private int campaignidField;
        
        private bool campaignidFieldSpecified;
        
        private string nameField;
        
        private System.DateTime startdateField;
        
        private bool startdateFieldSpecified;
        
        private System.DateTime enddateField;
        
        private bool enddateFieldSpecified;
        
        private string statusField;
        
        private double budgetField;
        
        private bool budgetFieldSpecified;
        
        private double costField;
        
        private bool costFieldSpecified;
        
        private string typeField;
        
        private int assigneduseridField;
        
        private bool assigneduseridFieldSpecified;
        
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
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
        private int budget_cidField;
        
        private bool budget_cidFieldSpecified;
        
        private int cost_cidField;
        
        private bool cost_cidFieldSpecified;
        
        private string campaigntypeField;
        
        private int groupidField;
        
        private bool groupidFieldSpecified;
        
        private System.DateTime dripdateField;
        
        private bool dripdateFieldSpecified;
        
        private string launchedField;
        
        private int emarketingaccountidField;
        
        private bool emarketingaccountidFieldSpecified;
        
        private string spstatuscodeField;
        
        private string spstatusmessageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int campaignid {
            get {
                return this.campaignidField;
            }
            set {
                this.campaignidField = value;
                this.RaisePropertyChanged("campaignid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool campaignidSpecified {
            get {
                return this.campaignidFieldSpecified;
            }
            set {
                this.campaignidFieldSpecified = value;
                this.RaisePropertyChanged("campaignidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime startdate {
            get {
                return this.startdateField;
            }
            set {
                this.startdateField = value;
                this.RaisePropertyChanged("startdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool startdateSpecified {
            get {
                return this.startdateFieldSpecified;
            }
            set {
                this.startdateFieldSpecified = value;
                this.RaisePropertyChanged("startdateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime enddate {
            get {
                return this.enddateField;
            }
            set {
                this.enddateField = value;
                this.RaisePropertyChanged("enddate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool enddateSpecified {
            get {
                return this.enddateFieldSpecified;
            }
            set {
                this.enddateFieldSpecified = value;
                this.RaisePropertyChanged("enddateSpecified");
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
        public double budget {
            get {
                return this.budgetField;
            }
            set {
                this.budgetField = value;
                this.RaisePropertyChanged("budget");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool budgetSpecified {
            get {
                return this.budgetFieldSpecified;
            }
            set {
                this.budgetFieldSpecified = value;
                this.RaisePropertyChanged("budgetSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public double cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("cost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool costSpecified {
            get {
                return this.costFieldSpecified;
            }
            set {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("costSpecified");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int budget_cid {
            get {
                return this.budget_cidField;
            }
            set {
                this.budget_cidField = value;
                this.RaisePropertyChanged("budget_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool budget_cidSpecified {
            get {
                return this.budget_cidFieldSpecified;
            }
            set {
                this.budget_cidFieldSpecified = value;
                this.RaisePropertyChanged("budget_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int cost_cid {
            get {
                return this.cost_cidField;
            }
            set {
                this.cost_cidField = value;
                this.RaisePropertyChanged("cost_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cost_cidSpecified {
            get {
                return this.cost_cidFieldSpecified;
            }
            set {
                this.cost_cidFieldSpecified = value;
                this.RaisePropertyChanged("cost_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string campaigntype {
            get {
                return this.campaigntypeField;
            }
            set {
                this.campaigntypeField = value;
                this.RaisePropertyChanged("campaigntype");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int groupid {
            get {
                return this.groupidField;
            }
            set {
                this.groupidField = value;
                this.RaisePropertyChanged("groupid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool groupidSpecified {
            get {
                return this.groupidFieldSpecified;
            }
            set {
                this.groupidFieldSpecified = value;
                this.RaisePropertyChanged("groupidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public System.DateTime dripdate {
            get {
                return this.dripdateField;
            }
            set {
                this.dripdateField = value;
                this.RaisePropertyChanged("dripdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dripdateSpecified {
            get {
                return this.dripdateFieldSpecified;
            }
            set {
                this.dripdateFieldSpecified = value;
                this.RaisePropertyChanged("dripdateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string launched {
            get {
                return this.launchedField;
            }
            set {
                this.launchedField = value;
                this.RaisePropertyChanged("launched");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public int emarketingaccountid {
            get {
                return this.emarketingaccountidField;
            }
            set {
                this.emarketingaccountidField = value;
                this.RaisePropertyChanged("emarketingaccountid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool emarketingaccountidSpecified {
            get {
                return this.emarketingaccountidFieldSpecified;
            }
            set {
                this.emarketingaccountidFieldSpecified = value;
                this.RaisePropertyChanged("emarketingaccountidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string spstatuscode {
            get {
                return this.spstatuscodeField;
            }
            set {
                this.spstatuscodeField = value;
                this.RaisePropertyChanged("spstatuscode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string spstatusmessage {
            get {
                return this.spstatusmessageField;
            }
            set {
                this.spstatusmessageField = value;
                this.RaisePropertyChanged("spstatusmessage");
            }
        }
    }
}
