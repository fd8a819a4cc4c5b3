namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class quotes : ewarebase {
        
        private ewarebaselist quoteitemsField;
        
        private int associatedidField;
        
        private bool associatedidFieldSpecified;
        
        private string billaddressField;
        
        private System.DateTime conflictresdateField;
        
        private bool conflictresdateFieldSpecified;
        
        private quot_consignee consigneeField;
        
        private bool consigneeFieldSpecified;
        
        private int contactidField;
        
        private bool contactidFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        private string currencyField;
        
        private string descriptionField;
        
        private double discountamtField;
        
        private bool discountamtFieldSpecified;
        
        private double discountpcField;
        
        private bool discountpcFieldSpecified;
        
        private quot_discounttype discounttypeField;
        
        private bool discounttypeFieldSpecified;
        
        private string donotrepriceField;
        
        private System.DateTime expiredeliveryField;
        
        private bool expiredeliveryFieldSpecified;
        
        private double grossamtField;
        
        private bool grossamtFieldSpecified;
        
        private string intforeignidField;
        
        private int intidField;
        
        private bool intidFieldSpecified;
        
        private System.DateTime intlastsyncdateField;
        
        private bool intlastsyncdateFieldSpecified;
        
        private int isquoteField;
        
        private bool isquoteFieldSpecified;
        
        private double lineitemdiscField;
        
        private bool lineitemdiscFieldSpecified;
        
        private double nettamtField;
        
        private bool nettamtFieldSpecified;
        
        private double nodiscamtField;
        
        private bool nodiscamtFieldSpecified;
        
        private System.DateTime openedField;
        
        private bool openedFieldSpecified;
        
        private int opportunityidField;
        
        private bool opportunityidFieldSpecified;
        
        private int orderquoteidField;
        
        private bool orderquoteidFieldSpecified;
        
        private string paytermsField;
        
        private string porefField;
        
        private quot_pricinglistid pricinglistidField;
        
        private bool pricinglistidFieldSpecified;
        
        private string promoteField;
        
        private string referenceField;
        
        private string repricenotifyField;
        
        private string repricingstatusField;
        
        private string rollupField;
        
        private quot_salesrepr salesreprField;
        
        private bool salesreprFieldSpecified;
        
        private territorycode secterrField;
        
        private bool secterrFieldSpecified;
        
        private string shipaddressField;
        
        private quot_shipmethod shipmethodField;
        
        private bool shipmethodFieldSpecified;
        
        private quot_status statusField;
        
        private bool statusFieldSpecified;
        
        private string synchmessageField;
        
        private quot_synchstatus synchstatusField;
        
        private bool synchstatusFieldSpecified;
        
        private double taxField;
        
        private bool taxFieldSpecified;
        
        private int tax_cidField;
        
        private bool tax_cidFieldSpecified;
        
        private string taxrateField;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public ewarebaselist quoteitems {
            get {
                return this.quoteitemsField;
            }
            set {
                this.quoteitemsField = value;
                this.RaisePropertyChanged("quoteitems");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int associatedid {
            get {
                return this.associatedidField;
            }
            set {
                this.associatedidField = value;
                this.RaisePropertyChanged("associatedid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool associatedidSpecified {
            get {
                return this.associatedidFieldSpecified;
            }
            set {
                this.associatedidFieldSpecified = value;
                this.RaisePropertyChanged("associatedidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string billaddress {
            get {
                return this.billaddressField;
            }
            set {
                this.billaddressField = value;
                this.RaisePropertyChanged("billaddress");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime conflictresdate {
            get {
                return this.conflictresdateField;
            }
            set {
                this.conflictresdateField = value;
                this.RaisePropertyChanged("conflictresdate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool conflictresdateSpecified {
            get {
                return this.conflictresdateFieldSpecified;
            }
            set {
                this.conflictresdateFieldSpecified = value;
                this.RaisePropertyChanged("conflictresdateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public quot_consignee consignee {
            get {
                return this.consigneeField;
            }
            set {
                this.consigneeField = value;
                this.RaisePropertyChanged("consignee");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool consigneeSpecified {
            get {
                return this.consigneeFieldSpecified;
            }
            set {
                this.consigneeFieldSpecified = value;
                this.RaisePropertyChanged("consigneeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int contactid {
            get {
                return this.contactidField;
            }
            set {
                this.contactidField = value;
                this.RaisePropertyChanged("contactid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool contactidSpecified {
            get {
                return this.contactidFieldSpecified;
            }
            set {
                this.contactidFieldSpecified = value;
                this.RaisePropertyChanged("contactidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("currency");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public double discountamt {
            get {
                return this.discountamtField;
            }
            set {
                this.discountamtField = value;
                this.RaisePropertyChanged("discountamt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountamtSpecified {
            get {
                return this.discountamtFieldSpecified;
            }
            set {
                this.discountamtFieldSpecified = value;
                this.RaisePropertyChanged("discountamtSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public double discountpc {
            get {
                return this.discountpcField;
            }
            set {
                this.discountpcField = value;
                this.RaisePropertyChanged("discountpc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discountpcSpecified {
            get {
                return this.discountpcFieldSpecified;
            }
            set {
                this.discountpcFieldSpecified = value;
                this.RaisePropertyChanged("discountpcSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public quot_discounttype discounttype {
            get {
                return this.discounttypeField;
            }
            set {
                this.discounttypeField = value;
                this.RaisePropertyChanged("discounttype");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool discounttypeSpecified {
            get {
                return this.discounttypeFieldSpecified;
            }
            set {
                this.discounttypeFieldSpecified = value;
                this.RaisePropertyChanged("discounttypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public System.DateTime expiredelivery {
            get {
                return this.expiredeliveryField;
            }
            set {
                this.expiredeliveryField = value;
                this.RaisePropertyChanged("expiredelivery");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool expiredeliverySpecified {
            get {
                return this.expiredeliveryFieldSpecified;
            }
            set {
                this.expiredeliveryFieldSpecified = value;
                this.RaisePropertyChanged("expiredeliverySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public double grossamt {
            get {
                return this.grossamtField;
            }
            set {
                this.grossamtField = value;
                this.RaisePropertyChanged("grossamt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool grossamtSpecified {
            get {
                return this.grossamtFieldSpecified;
            }
            set {
                this.grossamtFieldSpecified = value;
                this.RaisePropertyChanged("grossamtSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int isquote {
            get {
                return this.isquoteField;
            }
            set {
                this.isquoteField = value;
                this.RaisePropertyChanged("isquote");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isquoteSpecified {
            get {
                return this.isquoteFieldSpecified;
            }
            set {
                this.isquoteFieldSpecified = value;
                this.RaisePropertyChanged("isquoteSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public double lineitemdisc {
            get {
                return this.lineitemdiscField;
            }
            set {
                this.lineitemdiscField = value;
                this.RaisePropertyChanged("lineitemdisc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lineitemdiscSpecified {
            get {
                return this.lineitemdiscFieldSpecified;
            }
            set {
                this.lineitemdiscFieldSpecified = value;
                this.RaisePropertyChanged("lineitemdiscSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public double nettamt {
            get {
                return this.nettamtField;
            }
            set {
                this.nettamtField = value;
                this.RaisePropertyChanged("nettamt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nettamtSpecified {
            get {
                return this.nettamtFieldSpecified;
            }
            set {
                this.nettamtFieldSpecified = value;
                this.RaisePropertyChanged("nettamtSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public double nodiscamt {
            get {
                return this.nodiscamtField;
            }
            set {
                this.nodiscamtField = value;
                this.RaisePropertyChanged("nodiscamt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nodiscamtSpecified {
            get {
                return this.nodiscamtFieldSpecified;
            }
            set {
                this.nodiscamtFieldSpecified = value;
                this.RaisePropertyChanged("nodiscamtSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public System.DateTime opened {
            get {
                return this.openedField;
            }
            set {
                this.openedField = value;
                this.RaisePropertyChanged("opened");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedSpecified {
            get {
                return this.openedFieldSpecified;
            }
            set {
                this.openedFieldSpecified = value;
                this.RaisePropertyChanged("openedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string payterms {
            get {
                return this.paytermsField;
            }
            set {
                this.paytermsField = value;
                this.RaisePropertyChanged("payterms");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string poref {
            get {
                return this.porefField;
            }
            set {
                this.porefField = value;
                this.RaisePropertyChanged("poref");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public quot_pricinglistid pricinglistid {
            get {
                return this.pricinglistidField;
            }
            set {
                this.pricinglistidField = value;
                this.RaisePropertyChanged("pricinglistid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pricinglistidSpecified {
            get {
                return this.pricinglistidFieldSpecified;
            }
            set {
                this.pricinglistidFieldSpecified = value;
                this.RaisePropertyChanged("pricinglistidSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string promote {
            get {
                return this.promoteField;
            }
            set {
                this.promoteField = value;
                this.RaisePropertyChanged("promote");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
                this.RaisePropertyChanged("reference");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string repricenotify {
            get {
                return this.repricenotifyField;
            }
            set {
                this.repricenotifyField = value;
                this.RaisePropertyChanged("repricenotify");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string rollup {
            get {
                return this.rollupField;
            }
            set {
                this.rollupField = value;
                this.RaisePropertyChanged("rollup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public quot_salesrepr salesrepr {
            get {
                return this.salesreprField;
            }
            set {
                this.salesreprField = value;
                this.RaisePropertyChanged("salesrepr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool salesreprSpecified {
            get {
                return this.salesreprFieldSpecified;
            }
            set {
                this.salesreprFieldSpecified = value;
                this.RaisePropertyChanged("salesreprSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public territorycode secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool secterrSpecified {
            get {
                return this.secterrFieldSpecified;
            }
            set {
                this.secterrFieldSpecified = value;
                this.RaisePropertyChanged("secterrSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string shipaddress {
            get {
                return this.shipaddressField;
            }
            set {
                this.shipaddressField = value;
                this.RaisePropertyChanged("shipaddress");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public quot_shipmethod shipmethod {
            get {
                return this.shipmethodField;
            }
            set {
                this.shipmethodField = value;
                this.RaisePropertyChanged("shipmethod");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool shipmethodSpecified {
            get {
                return this.shipmethodFieldSpecified;
            }
            set {
                this.shipmethodFieldSpecified = value;
                this.RaisePropertyChanged("shipmethodSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public quot_status status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
                this.RaisePropertyChanged("statusSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public quot_synchstatus synchstatus {
            get {
                return this.synchstatusField;
            }
            set {
                this.synchstatusField = value;
                this.RaisePropertyChanged("synchstatus");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool synchstatusSpecified {
            get {
                return this.synchstatusFieldSpecified;
            }
            set {
                this.synchstatusFieldSpecified = value;
                this.RaisePropertyChanged("synchstatusSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public string taxrate {
            get {
                return this.taxrateField;
            }
            set {
                this.taxrateField = value;
                this.RaisePropertyChanged("taxrate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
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
    }
}
