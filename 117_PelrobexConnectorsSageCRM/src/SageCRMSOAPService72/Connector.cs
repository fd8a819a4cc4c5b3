using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class uomfamily : ewarebase
    {

        private ewarebaselist uomsField;

        private int familyidField;

        private bool familyidFieldSpecified;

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

        private string descriptionField;

        private string activeField;

        private string defaultvalueField;

        private string nameField;

        private int integrationidField;

        private bool integrationidFieldSpecified;

        private string intforeignidField;

        private int intidField;

        private bool intidFieldSpecified;

        private System.DateTime intlastsyncdateField;

        private bool intlastsyncdateFieldSpecified;

        private string promoteField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true, Order = 0)]
        public ewarebaselist uoms
        {
            get
            {
                return this.uomsField;
            }
            set
            {
                this.uomsField = value;
                this.RaisePropertyChanged("uoms");
            }
        }
		
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public int familyid
        {
            get
            {
                return this.familyidField;
            }
            set
            {
                this.familyidField = value;
                this.RaisePropertyChanged("familyid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool familyidSpecified
        {
            get
            {
                return this.familyidFieldSpecified;
            }
            set
            {
                this.familyidFieldSpecified = value;
                this.RaisePropertyChanged("familyidSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        public string defaultvalue
        {
            get
            {
                return this.defaultvalueField;
            }
            set
            {
                this.defaultvalueField = value;
                this.RaisePropertyChanged("defaultvalue");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 10)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 11)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 12)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 13)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 14)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 15)]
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class uom : ewarebase
    {

        private int uomidField;

        private bool uomidFieldSpecified;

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

        private int familyidField;

        private bool familyidFieldSpecified;

        private string descriptionField;

        private double unitsField;

        private bool unitsFieldSpecified;

        private string activeField;

        private string defaultvalueField;

        private string nameField;

        private int integrationidField;

        private bool integrationidFieldSpecified;

        private string intforeignidField;

        private int intidField;

        private bool intidFieldSpecified;

        private System.DateTime intlastsyncdateField;

        private bool intlastsyncdateFieldSpecified;

        private string promoteField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public int uomid
        {
            get
            {
                return this.uomidField;
            }
            set
            {
                this.uomidField = value;
                this.RaisePropertyChanged("uomid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uomidSpecified
        {
            get
            {
                return this.uomidFieldSpecified;
            }
            set
            {
                this.uomidFieldSpecified = value;
                this.RaisePropertyChanged("uomidSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public int familyid
        {
            get
            {
                return this.familyidField;
            }
            set
            {
                this.familyidField = value;
                this.RaisePropertyChanged("familyid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool familyidSpecified
        {
            get
            {
                return this.familyidFieldSpecified;
            }
            set
            {
                this.familyidFieldSpecified = value;
                this.RaisePropertyChanged("familyidSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        public double units
        {
            get
            {
                return this.unitsField;
            }
            set
            {
                this.unitsField = value;
                this.RaisePropertyChanged("units");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool unitsSpecified
        {
            get
            {
                return this.unitsFieldSpecified;
            }
            set
            {
                this.unitsFieldSpecified = value;
                this.RaisePropertyChanged("unitsSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 10)]
        public string defaultvalue
        {
            get
            {
                return this.defaultvalueField;
            }
            set
            {
                this.defaultvalueField = value;
                this.RaisePropertyChanged("defaultvalue");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 11)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 12)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 13)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 14)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 15)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 16)]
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/type")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class solutions : ewarebase
    {

        private int solutionidField;

        private bool solutionidFieldSpecified;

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

        private int assigneduseridField;

        private bool assigneduseridFieldSpecified;

        private string areaField;

        private string solutiondetailsField;

        private string descriptionField;

        private string stageField;

        private string statusField;

        private string referenceidField;

        private System.DateTime closedField;

        private bool closedFieldSpecified;

        private int secterrField;

        private bool secterrFieldSpecified;

        private int workflowidField;

        private bool workflowidFieldSpecified;

        private int channelidField;

        private bool channelidFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public int solutionid
        {
            get
            {
                return this.solutionidField;
            }
            set
            {
                this.solutionidField = value;
                this.RaisePropertyChanged("solutionid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool solutionidSpecified
        {
            get
            {
                return this.solutionidFieldSpecified;
            }
            set
            {
                this.solutionidFieldSpecified = value;
                this.RaisePropertyChanged("solutionidSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public int assigneduserid
        {
            get
            {
                return this.assigneduseridField;
            }
            set
            {
                this.assigneduseridField = value;
                this.RaisePropertyChanged("assigneduserid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool assigneduseridSpecified
        {
            get
            {
                return this.assigneduseridFieldSpecified;
            }
            set
            {
                this.assigneduseridFieldSpecified = value;
                this.RaisePropertyChanged("assigneduseridSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public string area
        {
            get
            {
                return this.areaField;
            }
            set
            {
                this.areaField = value;
                this.RaisePropertyChanged("area");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        public string solutiondetails
        {
            get
            {
                return this.solutiondetailsField;
            }
            set
            {
                this.solutiondetailsField = value;
                this.RaisePropertyChanged("solutiondetails");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 10)]
        public string stage
        {
            get
            {
                return this.stageField;
            }
            set
            {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 11)]
        public string status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 12)]
        public string referenceid
        {
            get
            {
                return this.referenceidField;
            }
            set
            {
                this.referenceidField = value;
                this.RaisePropertyChanged("referenceid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 13)]
        public System.DateTime closed
        {
            get
            {
                return this.closedField;
            }
            set
            {
                this.closedField = value;
                this.RaisePropertyChanged("closed");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closedSpecified
        {
            get
            {
                return this.closedFieldSpecified;
            }
            set
            {
                this.closedFieldSpecified = value;
                this.RaisePropertyChanged("closedSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 14)]
        public int secterr
        {
            get
            {
                return this.secterrField;
            }
            set
            {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool secterrSpecified
        {
            get
            {
                return this.secterrFieldSpecified;
            }
            set
            {
                this.secterrFieldSpecified = value;
                this.RaisePropertyChanged("secterrSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 15)]
        public int workflowid
        {
            get
            {
                return this.workflowidField;
            }
            set
            {
                this.workflowidField = value;
                this.RaisePropertyChanged("workflowid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool workflowidSpecified
        {
            get
            {
                return this.workflowidFieldSpecified;
            }
            set
            {
                this.workflowidFieldSpecified = value;
                this.RaisePropertyChanged("workflowidSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 16)]
        public int channelid
        {
            get
            {
                return this.channelidField;
            }
            set
            {
                this.channelidField = value;
                this.RaisePropertyChanged("channelid");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool channelidSpecified
        {
            get
            {
                return this.channelidFieldSpecified;
            }
            set
            {
                this.channelidFieldSpecified = value;
                this.RaisePropertyChanged("channelidSpecified");
            }
        }
    }
}
