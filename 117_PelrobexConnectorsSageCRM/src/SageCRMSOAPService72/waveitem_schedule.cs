namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class waveitem_schedule : ewarebase {
        
        private int waveitem_scheduleidField;

        private bool waveitem_scheduleidFieldSpecified;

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

        private int waveitemidField;

        private bool waveitemidFieldSpecified;

        private string sendon_numberField;

        private string sendon_unitsField;

        private string sendon_whenField;

        private System.DateTime sendon_dateField;

        private bool sendon_dateFieldSpecified;

        private string sendtoField;

        private string sendto_stageField;

        private int sendto_responseField;

        private bool sendto_responseFieldSpecified;

        private string filtercontactsField;

        private string fieldField;

        private string operatorField;

        private string valueField;

        private string notify_sendon_numberField;

        private string notify_sendon_whenField;

        private System.DateTime calculatedsendondateField;

        private bool calculatedsendondateFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int waveitem_scheduleid {
            get {
                return this.waveitem_scheduleidField;
            }
            set {
                this.waveitem_scheduleidField = value;
                this.RaisePropertyChanged("waveitem_scheduleid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waveitem_scheduleidSpecified {
            get {
                return this.waveitem_scheduleidFieldSpecified;
            }
            set {
                this.waveitem_scheduleidFieldSpecified = value;
                this.RaisePropertyChanged("waveitem_scheduleidSpecified");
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string sendon_number {
            get {
                return this.sendon_numberField;
            }
            set {
                this.sendon_numberField = value;
                this.RaisePropertyChanged("sendon_number");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string sendon_units {
            get {
                return this.sendon_unitsField;
            }
            set {
                this.sendon_unitsField = value;
                this.RaisePropertyChanged("sendon_units");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string sendon_when {
            get {
                return this.sendon_whenField;
            }
            set {
                this.sendon_whenField = value;
                this.RaisePropertyChanged("sendon_when");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public System.DateTime sendon_date {
            get {
                return this.sendon_dateField;
            }
            set {
                this.sendon_dateField = value;
                this.RaisePropertyChanged("sendon_date");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sendon_dateSpecified {
            get {
                return this.sendon_dateFieldSpecified;
            }
            set {
                this.sendon_dateFieldSpecified = value;
                this.RaisePropertyChanged("sendon_dateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string sendto {
            get {
                return this.sendtoField;
            }
            set {
                this.sendtoField = value;
                this.RaisePropertyChanged("sendto");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string sendto_stage {
            get {
                return this.sendto_stageField;
            }
            set {
                this.sendto_stageField = value;
                this.RaisePropertyChanged("sendto_stage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int sendto_response {
            get {
                return this.sendto_responseField;
            }
            set {
                this.sendto_responseField = value;
                this.RaisePropertyChanged("sendto_response");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sendto_responseSpecified {
            get {
                return this.sendto_responseFieldSpecified;
            }
            set {
                this.sendto_responseFieldSpecified = value;
                this.RaisePropertyChanged("sendto_responseSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string filtercontacts {
            get {
                return this.filtercontactsField;
            }
            set {
                this.filtercontactsField = value;
                this.RaisePropertyChanged("filtercontacts");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
                this.RaisePropertyChanged("field");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string @operator {
            get {
                return this.operatorField;
            }
            set {
                this.operatorField = value;
                this.RaisePropertyChanged("operator");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("value");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string notify_sendon_number {
            get {
                return this.notify_sendon_numberField;
            }
            set {
                this.notify_sendon_numberField = value;
                this.RaisePropertyChanged("notify_sendon_number");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string notify_sendon_when {
            get {
                return this.notify_sendon_whenField;
            }
            set {
                this.notify_sendon_whenField = value;
                this.RaisePropertyChanged("notify_sendon_when");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public System.DateTime calculatedsendondate {
            get {
                return this.calculatedsendondateField;
            }
            set {
                this.calculatedsendondateField = value;
                this.RaisePropertyChanged("calculatedsendondate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool calculatedsendondateSpecified {
            get {
                return this.calculatedsendondateFieldSpecified;
            }
            set {
                this.calculatedsendondateFieldSpecified = value;
                this.RaisePropertyChanged("calculatedsendondateSpecified");
            }
        }
    }
}
