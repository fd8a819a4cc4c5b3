namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{
    using System.Xml.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class newproduct : ewarebase
    {
        private ewarebaselist pricingField;
        private ewarebase uomcategorycollectionField;
        private string productfamilynameField;
        private int productidField;
        private bool productidFieldSpecified;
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
        private string activeField;
        private string uomcategoryField;
        private string nameField;
        private string codeField;
        private int productfamilyidField;
        private bool productfamilyidFieldSpecified;
        private int integrationidField;
        private bool integrationidFieldSpecified;
        private string intforeignidField;
        private int intidField;
        private bool intidFieldSpecified;
        private System.DateTime intlastsyncdateField;
        private bool intlastsyncdateFieldSpecified;
        private string promoteField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public ewarebaselist pricing
        {
            get
            {
                return this.pricingField;
            }
            set
            {
                this.pricingField = value;
                this.RaisePropertyChanged("pricing");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ewarebase uomcategorycollection
        {
            get
            {
                return this.uomcategorycollectionField;
            }
            set
            {
                this.uomcategorycollectionField = value;
                this.RaisePropertyChanged("uomcategorycollection");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string productfamilyname
        {
            get
            {
                return this.productfamilynameField;
            }
            set
            {
                this.productfamilynameField = value;
                this.RaisePropertyChanged("productfamilyname");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int productid
        {
            get
            {
                return this.productidField;
            }
            set
            {
                this.productidField = value;
                this.RaisePropertyChanged("productid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productidSpecified
        {
            get
            {
                return this.productidFieldSpecified;
            }
            set
            {
                this.productidFieldSpecified = value;
                this.RaisePropertyChanged("productidSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int createdby
        {
            get
            {
                return this.createdbyField;
            }
            set
            {
                this.createdbyField = value;
                this.RaisePropertyChanged("createdby");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createdbySpecified
        {
            get
            {
                return this.createdbyFieldSpecified;
            }
            set
            {
                this.createdbyFieldSpecified = value;
                this.RaisePropertyChanged("createdbySpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime createddate
        {
            get
            {
                return this.createddateField;
            }
            set
            {
                this.createddateField = value;
                this.RaisePropertyChanged("createddate");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createddateSpecified
        {
            get
            {
                return this.createddateFieldSpecified;
            }
            set
            {
                this.createddateFieldSpecified = value;
                this.RaisePropertyChanged("createddateSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int updatedby
        {
            get
            {
                return this.updatedbyField;
            }
            set
            {
                this.updatedbyField = value;
                this.RaisePropertyChanged("updatedby");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updatedbySpecified
        {
            get
            {
                return this.updatedbyFieldSpecified;
            }
            set
            {
                this.updatedbyFieldSpecified = value;
                this.RaisePropertyChanged("updatedbySpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public System.DateTime updateddate
        {
            get
            {
                return this.updateddateField;
            }
            set
            {
                this.updateddateField = value;
                this.RaisePropertyChanged("updateddate");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updateddateSpecified
        {
            get
            {
                return this.updateddateFieldSpecified;
            }
            set
            {
                this.updateddateFieldSpecified = value;
                this.RaisePropertyChanged("updateddateSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public System.DateTime timestamp
        {
            get
            {
                return this.timestampField;
            }
            set
            {
                this.timestampField = value;
                this.RaisePropertyChanged("timestamp");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified
        {
            get
            {
                return this.timestampFieldSpecified;
            }
            set
            {
                this.timestampFieldSpecified = value;
                this.RaisePropertyChanged("timestampSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string active
        {
            get
            {
                return this.activeField;
            }
            set
            {
                this.activeField = value;
                this.RaisePropertyChanged("active");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string uomcategory
        {
            get
            {
                return this.uomcategoryField;
            }
            set
            {
                this.uomcategoryField = value;
                this.RaisePropertyChanged("uomcategory");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
                this.RaisePropertyChanged("code");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int productfamilyid
        {
            get
            {
                return this.productfamilyidField;
            }
            set
            {
                this.productfamilyidField = value;
                this.RaisePropertyChanged("productfamilyid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productfamilyidSpecified
        {
            get
            {
                return this.productfamilyidFieldSpecified;
            }
            set
            {
                this.productfamilyidFieldSpecified = value;
                this.RaisePropertyChanged("productfamilyidSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int integrationid
        {
            get
            {
                return this.integrationidField;
            }
            set
            {
                this.integrationidField = value;
                this.RaisePropertyChanged("integrationid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool integrationidSpecified
        {
            get
            {
                return this.integrationidFieldSpecified;
            }
            set
            {
                this.integrationidFieldSpecified = value;
                this.RaisePropertyChanged("integrationidSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string intforeignid
        {
            get
            {
                return this.intforeignidField;
            }
            set
            {
                this.intforeignidField = value;
                this.RaisePropertyChanged("intforeignid");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int intid
        {
            get
            {
                return this.intidField;
            }
            set
            {
                this.intidField = value;
                this.RaisePropertyChanged("intid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intidSpecified
        {
            get
            {
                return this.intidFieldSpecified;
            }
            set
            {
                this.intidFieldSpecified = value;
                this.RaisePropertyChanged("intidSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public System.DateTime intlastsyncdate
        {
            get
            {
                return this.intlastsyncdateField;
            }
            set
            {
                this.intlastsyncdateField = value;
                this.RaisePropertyChanged("intlastsyncdate");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool intlastsyncdateSpecified
        {
            get
            {
                return this.intlastsyncdateFieldSpecified;
            }
            set
            {
                this.intlastsyncdateFieldSpecified = value;
                this.RaisePropertyChanged("intlastsyncdateSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string promote
        {
            get
            {
                return this.promoteField;
            }
            set
            {
                this.promoteField = value;
                this.RaisePropertyChanged("promote");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class mobile_views : ewarebase
    {
        private int viewidField;
        private bool viewidFieldSpecified;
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
        private string detailsField;
        private string whereclauseField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int viewid
        {
            get
            {
                return this.viewidField;
            }
            set
            {
                this.viewidField = value;
                this.RaisePropertyChanged("viewid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool viewidSpecified
        {
            get
            {
                return this.viewidFieldSpecified;
            }
            set
            {
                this.viewidFieldSpecified = value;
                this.RaisePropertyChanged("viewidSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int createdby
        {
            get
            {
                return this.createdbyField;
            }
            set
            {
                this.createdbyField = value;
                this.RaisePropertyChanged("createdby");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createdbySpecified
        {
            get
            {
                return this.createdbyFieldSpecified;
            }
            set
            {
                this.createdbyFieldSpecified = value;
                this.RaisePropertyChanged("createdbySpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime createddate
        {
            get
            {
                return this.createddateField;
            }
            set
            {
                this.createddateField = value;
                this.RaisePropertyChanged("createddate");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createddateSpecified
        {
            get
            {
                return this.createddateFieldSpecified;
            }
            set
            {
                this.createddateFieldSpecified = value;
                this.RaisePropertyChanged("createddateSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int updatedby
        {
            get
            {
                return this.updatedbyField;
            }
            set
            {
                this.updatedbyField = value;
                this.RaisePropertyChanged("updatedby");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updatedbySpecified
        {
            get
            {
                return this.updatedbyFieldSpecified;
            }
            set
            {
                this.updatedbyFieldSpecified = value;
                this.RaisePropertyChanged("updatedbySpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime updateddate
        {
            get
            {
                return this.updateddateField;
            }
            set
            {
                this.updateddateField = value;
                this.RaisePropertyChanged("updateddate");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updateddateSpecified
        {
            get
            {
                return this.updateddateFieldSpecified;
            }
            set
            {
                this.updateddateFieldSpecified = value;
                this.RaisePropertyChanged("updateddateSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime timestamp
        {
            get
            {
                return this.timestampField;
            }
            set
            {
                this.timestampField = value;
                this.RaisePropertyChanged("timestamp");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified
        {
            get
            {
                return this.timestampFieldSpecified;
            }
            set
            {
                this.timestampFieldSpecified = value;
                this.RaisePropertyChanged("timestampSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string details
        {
            get
            {
                return this.detailsField;
            }
            set
            {
                this.detailsField = value;
                this.RaisePropertyChanged("details");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string whereclause
        {
            get
            {
                return this.whereclauseField;
            }
            set
            {
                this.whereclauseField = value;
                this.RaisePropertyChanged("whereclause");
            }
        }
    }
}
