namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class quoteitems : ewarebase {
        
        private int lineitemidField;
        
        private bool lineitemidFieldSpecified;
        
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
        
        private double discountField;
        
        private bool discountFieldSpecified;
        
        private double discountsumField;
        
        private bool discountsumFieldSpecified;
        
        private double listpriceField;
        
        private bool listpriceFieldSpecified;
        
        private int orderquoteidField;
        
        private bool orderquoteidFieldSpecified;
        
        private int productidField;
        
        private bool productidFieldSpecified;
        
        private double quantityField;
        
        private bool quantityFieldSpecified;
        
        private double quotedpriceField;
        
        private bool quotedpriceFieldSpecified;
        
        private double quotedpricetotalField;
        
        private bool quotedpricetotalFieldSpecified;
        
        private int linenumberField;
        
        private bool linenumberFieldSpecified;
        
        private string uomidField;
        
        private int productfamilyidField;
        
        private bool productfamilyidFieldSpecified;
        
        private string intforeignidField;
        
        private int intidField;
        
        private bool intidFieldSpecified;
        
        private System.DateTime intlastsyncdateField;
        
        private bool intlastsyncdateFieldSpecified;
        
        private string descriptionField;
        
        private string linetypeField;
        
        private string donotrepriceField;
        
        private string synchmessageField;
        
        private string repricingstatusField;
        
        private string erplocationField;
        
        private int tax_cidField;
        
        private bool tax_cidFieldSpecified;
        
        private double taxrateField;
        
        private bool taxrateFieldSpecified;
        
        private double discountrateField;
        
        private bool discountrateFieldSpecified;
        
        private double taxField;
        
        private bool taxFieldSpecified;
        
        private string promoteField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int lineitemid {
            get {
                return this.lineitemidField;
            }
            set {
                this.lineitemidField = value;
                this.RaisePropertyChanged("lineitemid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lineitemidSpecified {
            get {
                return this.lineitemidFieldSpecified;
            }
            set {
                this.lineitemidFieldSpecified = value;
                this.RaisePropertyChanged("lineitemidSpecified");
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
        public double discount {
            get {
                return this.discountField;
            }
            set {
                this.discountField = value;
                this.RaisePropertyChanged("discount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountSpecified {
            get {
                return this.discountFieldSpecified;
            }
            set {
                this.discountFieldSpecified = value;
                this.RaisePropertyChanged("discountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public double discountsum {
            get {
                return this.discountsumField;
            }
            set {
                this.discountsumField = value;
                this.RaisePropertyChanged("discountsum");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountsumSpecified {
            get {
                return this.discountsumFieldSpecified;
            }
            set {
                this.discountsumFieldSpecified = value;
                this.RaisePropertyChanged("discountsumSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public double listprice {
            get {
                return this.listpriceField;
            }
            set {
                this.listpriceField = value;
                this.RaisePropertyChanged("listprice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool listpriceSpecified {
            get {
                return this.listpriceFieldSpecified;
            }
            set {
                this.listpriceFieldSpecified = value;
                this.RaisePropertyChanged("listpriceSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int orderquoteid {
            get {
                return this.orderquoteidField;
            }
            set {
                this.orderquoteidField = value;
                this.RaisePropertyChanged("orderquoteid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool orderquoteidSpecified {
            get {
                return this.orderquoteidFieldSpecified;
            }
            set {
                this.orderquoteidFieldSpecified = value;
                this.RaisePropertyChanged("orderquoteidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int productid {
            get {
                return this.productidField;
            }
            set {
                this.productidField = value;
                this.RaisePropertyChanged("productid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productidSpecified {
            get {
                return this.productidFieldSpecified;
            }
            set {
                this.productidFieldSpecified = value;
                this.RaisePropertyChanged("productidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public double quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
                this.RaisePropertyChanged("quantity");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
                this.RaisePropertyChanged("quantitySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public double quotedprice {
            get {
                return this.quotedpriceField;
            }
            set {
                this.quotedpriceField = value;
                this.RaisePropertyChanged("quotedprice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quotedpriceSpecified {
            get {
                return this.quotedpriceFieldSpecified;
            }
            set {
                this.quotedpriceFieldSpecified = value;
                this.RaisePropertyChanged("quotedpriceSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public double quotedpricetotal {
            get {
                return this.quotedpricetotalField;
            }
            set {
                this.quotedpricetotalField = value;
                this.RaisePropertyChanged("quotedpricetotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quotedpricetotalSpecified {
            get {
                return this.quotedpricetotalFieldSpecified;
            }
            set {
                this.quotedpricetotalFieldSpecified = value;
                this.RaisePropertyChanged("quotedpricetotalSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int linenumber {
            get {
                return this.linenumberField;
            }
            set {
                this.linenumberField = value;
                this.RaisePropertyChanged("linenumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool linenumberSpecified {
            get {
                return this.linenumberFieldSpecified;
            }
            set {
                this.linenumberFieldSpecified = value;
                this.RaisePropertyChanged("linenumberSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string uomid {
            get {
                return this.uomidField;
            }
            set {
                this.uomidField = value;
                this.RaisePropertyChanged("uomid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int productfamilyid {
            get {
                return this.productfamilyidField;
            }
            set {
                this.productfamilyidField = value;
                this.RaisePropertyChanged("productfamilyid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productfamilyidSpecified {
            get {
                return this.productfamilyidFieldSpecified;
            }
            set {
                this.productfamilyidFieldSpecified = value;
                this.RaisePropertyChanged("productfamilyidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string intforeignid {
            get {
                return this.intforeignidField;
            }
            set {
                this.intforeignidField = value;
                this.RaisePropertyChanged("intforeignid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int intid {
            get {
                return this.intidField;
            }
            set {
                this.intidField = value;
                this.RaisePropertyChanged("intid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intidSpecified {
            get {
                return this.intidFieldSpecified;
            }
            set {
                this.intidFieldSpecified = value;
                this.RaisePropertyChanged("intidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public System.DateTime intlastsyncdate {
            get {
                return this.intlastsyncdateField;
            }
            set {
                this.intlastsyncdateField = value;
                this.RaisePropertyChanged("intlastsyncdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intlastsyncdateSpecified {
            get {
                return this.intlastsyncdateFieldSpecified;
            }
            set {
                this.intlastsyncdateFieldSpecified = value;
                this.RaisePropertyChanged("intlastsyncdateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string linetype {
            get {
                return this.linetypeField;
            }
            set {
                this.linetypeField = value;
                this.RaisePropertyChanged("linetype");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string donotreprice {
            get {
                return this.donotrepriceField;
            }
            set {
                this.donotrepriceField = value;
                this.RaisePropertyChanged("donotreprice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string synchmessage {
            get {
                return this.synchmessageField;
            }
            set {
                this.synchmessageField = value;
                this.RaisePropertyChanged("synchmessage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string repricingstatus {
            get {
                return this.repricingstatusField;
            }
            set {
                this.repricingstatusField = value;
                this.RaisePropertyChanged("repricingstatus");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string erplocation {
            get {
                return this.erplocationField;
            }
            set {
                this.erplocationField = value;
                this.RaisePropertyChanged("erplocation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public int tax_cid {
            get {
                return this.tax_cidField;
            }
            set {
                this.tax_cidField = value;
                this.RaisePropertyChanged("tax_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tax_cidSpecified {
            get {
                return this.tax_cidFieldSpecified;
            }
            set {
                this.tax_cidFieldSpecified = value;
                this.RaisePropertyChanged("tax_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public double taxrate {
            get {
                return this.taxrateField;
            }
            set {
                this.taxrateField = value;
                this.RaisePropertyChanged("taxrate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxrateSpecified {
            get {
                return this.taxrateFieldSpecified;
            }
            set {
                this.taxrateFieldSpecified = value;
                this.RaisePropertyChanged("taxrateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public double discountrate {
            get {
                return this.discountrateField;
            }
            set {
                this.discountrateField = value;
                this.RaisePropertyChanged("discountrate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountrateSpecified {
            get {
                return this.discountrateFieldSpecified;
            }
            set {
                this.discountrateFieldSpecified = value;
                this.RaisePropertyChanged("discountrateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public double tax {
            get {
                return this.taxField;
            }
            set {
                this.taxField = value;
                this.RaisePropertyChanged("tax");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxSpecified {
            get {
                return this.taxFieldSpecified;
            }
            set {
                this.taxFieldSpecified = value;
                this.RaisePropertyChanged("taxSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string promote {
            get {
                return this.promoteField;
            }
            set {
                this.promoteField = value;
                this.RaisePropertyChanged("promote");
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class products : ewarebase {
        
        private int productidField;
        
        private bool productidFieldSpecified;
        
        private string nameField;
        
        private string descriptionField;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private double listpriceField;
        
        private bool listpriceFieldSpecified;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        private int listprice_cidField;
        
        private bool listprice_cidFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int productid {
            get {
                return this.productidField;
            }
            set {
                this.productidField = value;
                this.RaisePropertyChanged("productid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productidSpecified {
            get {
                return this.productidFieldSpecified;
            }
            set {
                this.productidFieldSpecified = value;
                this.RaisePropertyChanged("productidSpecified");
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
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public double listprice {
            get {
                return this.listpriceField;
            }
            set {
                this.listpriceField = value;
                this.RaisePropertyChanged("listprice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool listpriceSpecified {
            get {
                return this.listpriceFieldSpecified;
            }
            set {
                this.listpriceFieldSpecified = value;
                this.RaisePropertyChanged("listpriceSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int listprice_cid {
            get {
                return this.listprice_cidField;
            }
            set {
                this.listprice_cidField = value;
                this.RaisePropertyChanged("listprice_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool listprice_cidSpecified {
            get {
                return this.listprice_cidFieldSpecified;
            }
            set {
                this.listprice_cidFieldSpecified = value;
                this.RaisePropertyChanged("listprice_cidSpecified");
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class productfamily : ewarebase {
        
        private int productfamilyidField;
        
        private bool productfamilyidFieldSpecified;
        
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
        
        private string nameField;
        
        private string descriptionField;
        
        private int integrationidField;
        
        private bool integrationidFieldSpecified;
        
        private string intforeignidField;
        
        private int intidField;
        
        private bool intidFieldSpecified;
        
        private System.DateTime intlastsyncdateField;
        
        private bool intlastsyncdateFieldSpecified;
        
        private string activeField;
        
        private string promoteField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int productfamilyid {
            get {
                return this.productfamilyidField;
            }
            set {
                this.productfamilyidField = value;
                this.RaisePropertyChanged("productfamilyid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productfamilyidSpecified {
            get {
                return this.productfamilyidFieldSpecified;
            }
            set {
                this.productfamilyidFieldSpecified = value;
                this.RaisePropertyChanged("productfamilyidSpecified");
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
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int integrationid {
            get {
                return this.integrationidField;
            }
            set {
                this.integrationidField = value;
                this.RaisePropertyChanged("integrationid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool integrationidSpecified {
            get {
                return this.integrationidFieldSpecified;
            }
            set {
                this.integrationidFieldSpecified = value;
                this.RaisePropertyChanged("integrationidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string intforeignid {
            get {
                return this.intforeignidField;
            }
            set {
                this.intforeignidField = value;
                this.RaisePropertyChanged("intforeignid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int intid {
            get {
                return this.intidField;
            }
            set {
                this.intidField = value;
                this.RaisePropertyChanged("intid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intidSpecified {
            get {
                return this.intidFieldSpecified;
            }
            set {
                this.intidFieldSpecified = value;
                this.RaisePropertyChanged("intidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public System.DateTime intlastsyncdate {
            get {
                return this.intlastsyncdateField;
            }
            set {
                this.intlastsyncdateField = value;
                this.RaisePropertyChanged("intlastsyncdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intlastsyncdateSpecified {
            get {
                return this.intlastsyncdateFieldSpecified;
            }
            set {
                this.intlastsyncdateFieldSpecified = value;
                this.RaisePropertyChanged("intlastsyncdateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
                this.RaisePropertyChanged("active");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string promote {
            get {
                return this.promoteField;
            }
            set {
                this.promoteField = value;
                this.RaisePropertyChanged("promote");
            }
        }
    }
}
