using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class waveitem_email : ewarebase {

        private int waveitem_emailidField;

        private bool waveitem_emailidFieldSpecified;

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

        private string emailsubjectField;

        private int sendasField;

        private bool sendasFieldSpecified;

        private int groupidField;

        private bool groupidFieldSpecified;

        private string personalmessageField;

        private System.DateTime emaildateField;

        private bool emaildateFieldSpecified;

        private int communicationidField;

        private bool communicationidFieldSpecified;

        private string swiftpageblastidField;

        private System.DateTime emailsentdateField;

        private bool emailsentdateFieldSpecified;

        private string spstatuscodeField;

        private string spstatusmessageField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int waveitem_emailid {
            get {
                return this.waveitem_emailidField;
            }
            set {
                this.waveitem_emailidField = value;
                this.RaisePropertyChanged("waveitem_emailid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waveitem_emailidSpecified {
            get {
                return this.waveitem_emailidFieldSpecified;
            }
            set {
                this.waveitem_emailidFieldSpecified = value;
                this.RaisePropertyChanged("waveitem_emailidSpecified");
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
        public string emailsubject {
            get {
                return this.emailsubjectField;
            }
            set {
                this.emailsubjectField = value;
                this.RaisePropertyChanged("emailsubject");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int sendas {
            get {
                return this.sendasField;
            }
            set {
                this.sendasField = value;
                this.RaisePropertyChanged("sendas");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sendasSpecified {
            get {
                return this.sendasFieldSpecified;
            }
            set {
                this.sendasFieldSpecified = value;
                this.RaisePropertyChanged("sendasSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int groupid {
            get {
                return this.groupidField;
            }
            set {
                this.groupidField = value;
                this.RaisePropertyChanged("groupid");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string personalmessage {
            get {
                return this.personalmessageField;
            }
            set {
                this.personalmessageField = value;
                this.RaisePropertyChanged("personalmessage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public System.DateTime emaildate {
            get {
                return this.emaildateField;
            }
            set {
                this.emaildateField = value;
                this.RaisePropertyChanged("emaildate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool emaildateSpecified {
            get {
                return this.emaildateFieldSpecified;
            }
            set {
                this.emaildateFieldSpecified = value;
                this.RaisePropertyChanged("emaildateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string swiftpageblastid {
            get {
                return this.swiftpageblastidField;
            }
            set {
                this.swiftpageblastidField = value;
                this.RaisePropertyChanged("swiftpageblastid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public System.DateTime emailsentdate {
            get {
                return this.emailsentdateField;
            }
            set {
                this.emailsentdateField = value;
                this.RaisePropertyChanged("emailsentdate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool emailsentdateSpecified {
            get {
                return this.emailsentdateFieldSpecified;
            }
            set {
                this.emailsentdateFieldSpecified = value;
                this.RaisePropertyChanged("emailsentdateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string spstatuscode {
            get {
                return this.spstatuscodeField;
            }
            set {
                this.spstatuscodeField = value;
                this.RaisePropertyChanged("spstatuscode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class users : ewarebase {

        private int useridField;

        private bool useridFieldSpecified;

        private string logonField;

        private string lastnameField;

        private string firstnameField;

        private System.DateTime createddateField;

        private bool createddateFieldSpecified;

        private System.DateTime updateddateField;

        private bool updateddateFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string logon {
            get {
                return this.logonField;
            }
            set {
                this.logonField = value;
                this.RaisePropertyChanged("logon");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string lastname {
            get {
                return this.lastnameField;
            }
            set {
                this.lastnameField = value;
                this.RaisePropertyChanged("lastname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string firstname {
            get {
                return this.firstnameField;
            }
            set {
                this.firstnameField = value;
                this.RaisePropertyChanged("firstname");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class usercontacts : ewarebase {

        private int idField;

        private bool idFieldSpecified;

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

        private int useridField;

        private bool useridFieldSpecified;

        private int personidField;

        private bool personidFieldSpecified;

        private string outlookidField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                this.RaisePropertyChanged("id");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
                this.RaisePropertyChanged("idSpecified");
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int personid {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string outlookid {
            get {
                return this.outlookidField;
            }
            set {
                this.outlookidField = value;
                this.RaisePropertyChanged("outlookid");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class useragents : ewarebase {

        private int idField;

        private bool idFieldSpecified;

        private int deviceidField;

        private bool deviceidFieldSpecified;

        private string useragentField;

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

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                this.RaisePropertyChanged("id");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
                this.RaisePropertyChanged("idSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int deviceid {
            get {
                return this.deviceidField;
            }
            set {
                this.deviceidField = value;
                this.RaisePropertyChanged("deviceid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deviceidSpecified {
            get {
                return this.deviceidFieldSpecified;
            }
            set {
                this.deviceidFieldSpecified = value;
                this.RaisePropertyChanged("deviceidSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string useragent {
            get {
                return this.useragentField;
            }
            set {
                this.useragentField = value;
                this.RaisePropertyChanged("useragent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
    }
}
