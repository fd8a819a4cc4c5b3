namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Xml;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class opportunityitem : ewarebase {
        
        private int opportunityitemidField;
        
        private bool opportunityitemidFieldSpecified;
        
        private int opportunityidField;
        
        private bool opportunityidFieldSpecified;
        
        private int productidField;
        
        private bool productidFieldSpecified;
        
        private int quantityField;
        
        private bool quantityFieldSpecified;
        
        private double originallistpriceField;
        
        private bool originallistpriceFieldSpecified;
        
        private double quotedpriceField;
        
        private bool quotedpriceFieldSpecified;
        
        private double quotedpricetotalField;
        
        private bool quotedpricetotalFieldSpecified;
        
        private double discountField;
        
        private bool discountFieldSpecified;
        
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
        
        private int discount_cidField;
        
        private bool discount_cidFieldSpecified;
        
        private int originallistprice_cidField;
        
        private bool originallistprice_cidFieldSpecified;
        
        private int quotedprice_cidField;
        
        private bool quotedprice_cidFieldSpecified;
        
        private int quotedpricetotal_cidField;
        
        private bool quotedpricetotal_cidFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int opportunityitemid {
            get {
                return this.opportunityitemidField;
            }
            set {
                this.opportunityitemidField = value;
                this.RaisePropertyChanged("opportunityitemid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool opportunityitemidSpecified {
            get {
                return this.opportunityitemidFieldSpecified;
            }
            set {
                this.opportunityitemidFieldSpecified = value;
                this.RaisePropertyChanged("opportunityitemidSpecified");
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
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int quantity {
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
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public double originallistprice {
            get {
                return this.originallistpriceField;
            }
            set {
                this.originallistpriceField = value;
                this.RaisePropertyChanged("originallistprice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool originallistpriceSpecified {
            get {
                return this.originallistpriceFieldSpecified;
            }
            set {
                this.originallistpriceFieldSpecified = value;
                this.RaisePropertyChanged("originallistpriceSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int discount_cid {
            get {
                return this.discount_cidField;
            }
            set {
                this.discount_cidField = value;
                this.RaisePropertyChanged("discount_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discount_cidSpecified {
            get {
                return this.discount_cidFieldSpecified;
            }
            set {
                this.discount_cidFieldSpecified = value;
                this.RaisePropertyChanged("discount_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int originallistprice_cid {
            get {
                return this.originallistprice_cidField;
            }
            set {
                this.originallistprice_cidField = value;
                this.RaisePropertyChanged("originallistprice_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool originallistprice_cidSpecified {
            get {
                return this.originallistprice_cidFieldSpecified;
            }
            set {
                this.originallistprice_cidFieldSpecified = value;
                this.RaisePropertyChanged("originallistprice_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int quotedprice_cid {
            get {
                return this.quotedprice_cidField;
            }
            set {
                this.quotedprice_cidField = value;
                this.RaisePropertyChanged("quotedprice_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quotedprice_cidSpecified {
            get {
                return this.quotedprice_cidFieldSpecified;
            }
            set {
                this.quotedprice_cidFieldSpecified = value;
                this.RaisePropertyChanged("quotedprice_cidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int quotedpricetotal_cid {
            get {
                return this.quotedpricetotal_cidField;
            }
            set {
                this.quotedpricetotal_cidField = value;
                this.RaisePropertyChanged("quotedpricetotal_cid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quotedpricetotal_cidSpecified {
            get {
                return this.quotedpricetotal_cidFieldSpecified;
            }
            set {
                this.quotedpricetotal_cidFieldSpecified = value;
                this.RaisePropertyChanged("quotedpricetotal_cidSpecified");
            }
        }
    }
}
