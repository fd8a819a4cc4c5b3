namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ewarebaselist : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string entitynameField;
        
        private ewarebase[] recordsField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedField;
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string entityname {
            get {
                return this.entitynameField;
            }
            set {
                this.entitynameField = value;
                this.RaisePropertyChanged("entityname");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute("records", Order=1)]
        public ewarebase[] records {
            get {
                return this.recordsField;
            }
            set {
                this.recordsField = value;
                this.RaisePropertyChanged("records");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.propertyChangedField = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChangedField, value)));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.propertyChangedField = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChangedField, value)));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class solutionsprogress : ewarebase {
        
        private int solnprogressidField;
        
        private bool solnprogressidFieldSpecified;
        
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
        
        private string stageField;
        
        private string statusField;
        
        private int assigneduseridField;
        
        private bool assigneduseridFieldSpecified;
        
        private System.DateTime closedField;
        
        private bool closedFieldSpecified;
        
        private int solutionidField;
        
        private bool solutionidFieldSpecified;
        
        private string progressnoteField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int solnprogressid {
            get {
                return this.solnprogressidField;
            }
            set {
                this.solnprogressidField = value;
                this.RaisePropertyChanged("solnprogressid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool solnprogressidSpecified {
            get {
                return this.solnprogressidFieldSpecified;
            }
            set {
                this.solnprogressidFieldSpecified = value;
                this.RaisePropertyChanged("solnprogressidSpecified");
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
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string progressnote {
            get {
                return this.progressnoteField;
            }
            set {
                this.progressnoteField = value;
                this.RaisePropertyChanged("progressnote");
            }
        }
    }
}
