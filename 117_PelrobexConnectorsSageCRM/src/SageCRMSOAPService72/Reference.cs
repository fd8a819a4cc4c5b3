namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;


    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class logonresult : object, System.ComponentModel.INotifyPropertyChanged {
        


        private string sessionidField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string sessionid {
            get {
                return this.sessionidField;
            }
            set {
                this.sessionidField = value;
                this.RaisePropertyChanged("sessionid");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class getversionstringresult : object, System.ComponentModel.INotifyPropertyChanged {
        private string versionstringField;

        

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string versionstring {
            get {
                return this.versionstringField;
            }
            set {
                this.versionstringField = value;
                this.RaisePropertyChanged("versionstring");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class dropdownvalues : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string[] recordsField;

        private string fieldnameField;

        private string entitynameField;

        [System.Xml.Serialization.XmlElementAttribute("records", Order=0)]
        public string[] records {
            get {
                return this.recordsField;
            }
            set {
                this.recordsField = value;
                this.RaisePropertyChanged("records");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string fieldname {
            get {
                return this.fieldnameField;
            }
            set {
                this.fieldnameField = value;
                this.RaisePropertyChanged("fieldname");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string entityname {
            get {
                return this.entitynameField;
            }
            set {
                this.entitynameField = value;
                this.RaisePropertyChanged("entityname");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class tableinfo : object, System.ComponentModel.INotifyPropertyChanged {
        private string tablenameField;

        private string prefixField;

        private crmfield[] recordsField;

        private int sizeField;


        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string tablename {
            get {
                return this.tablenameField;
            }
            set {
                this.tablenameField = value;
                this.RaisePropertyChanged("tablename");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string prefix {
            get {
                return this.prefixField;
            }
            set {
                this.prefixField = value;
                this.RaisePropertyChanged("prefix");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("records", Order=2)]
        public crmfield[] records {
            get {
                return this.recordsField;
            }
            set {
                this.recordsField = value;
                this.RaisePropertyChanged("records");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
                this.RaisePropertyChanged("size");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(useragents))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(mobile_views))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(usercontacts))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(solutionsprogress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(uomfamily))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(uom))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(solutions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(solutionlink))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(slaseverity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(slaaction))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sla))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(rolluphistory))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(quoteitems))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(products))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(productfamily))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(pricinglist))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(pricing))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(phonelink))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(phone))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(person_link))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(passwordsecurity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(orderitems))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(opportunityprogress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(opportunityitem))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(opportunityhistory))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(notes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(newproduct))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(users))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(library))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(leadprogress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(forecasthistory))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(forecast))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(fieldsecurity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(emaillink))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(email))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(device))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(custom_pages))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(currency))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(comm_link))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(coachingcaptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(channel))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(caseprogress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(waveitem_email))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(calllisttracker))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(calllist))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(address_link))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(address))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(activity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(quotes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(person))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(orders))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(opportunity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(lead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(company))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(communication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(waveitem_schedule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(idbase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(crmid))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(aresourceid))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(marketing))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(campaigns))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(cases))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(multiselectfield))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(aresource))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(crmfield))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(recordfield))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(crmrecord))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(aisid))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(waves))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(waveitems))]
    public abstract class ewarebase : object, System.ComponentModel.INotifyPropertyChanged {
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        protected ewarebase() {
        }
    }
}
