namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class passwordsecurity : ewarebase {
        private int pwdsecuridField;
        private bool pwdsecuridFieldSpecified;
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
        private string profilenameField;
        private int minlengthField;
        private bool minlengthFieldSpecified;
        private string iscomplexpasswordField;
        private string usernamecheckField;
        private string isstrongusernameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int pwdsecurid {
            get {
                return this.pwdsecuridField;
            }
            set {
                this.pwdsecuridField = value;
                this.RaisePropertyChanged("pwdsecurid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pwdsecuridSpecified {
            get {
                return this.pwdsecuridFieldSpecified;
            }
            set {
                this.pwdsecuridFieldSpecified = value;
                this.RaisePropertyChanged("pwdsecuridSpecified");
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
        public string profilename {
            get {
                return this.profilenameField;
            }
            set {
                this.profilenameField = value;
                this.RaisePropertyChanged("profilename");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int minlength {
            get {
                return this.minlengthField;
            }
            set {
                this.minlengthField = value;
                this.RaisePropertyChanged("minlength");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool minlengthSpecified {
            get {
                return this.minlengthFieldSpecified;
            }
            set {
                this.minlengthFieldSpecified = value;
                this.RaisePropertyChanged("minlengthSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string iscomplexpassword {
            get {
                return this.iscomplexpasswordField;
            }
            set {
                this.iscomplexpasswordField = value;
                this.RaisePropertyChanged("iscomplexpassword");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string usernamecheck {
            get {
                return this.usernamecheckField;
            }
            set {
                this.usernamecheckField = value;
                this.RaisePropertyChanged("usernamecheck");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string isstrongusername {
            get {
                return this.isstrongusernameField;
            }
            set {
                this.isstrongusernameField = value;
                this.RaisePropertyChanged("isstrongusername");
            }
        }
    }
}
