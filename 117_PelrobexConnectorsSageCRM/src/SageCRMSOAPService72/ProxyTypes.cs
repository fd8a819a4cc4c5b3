// Proxy types the generated Reference files of this service did not hold, written from their use
// in the proxies and the connector; crmfield as in the 7.2 service proxy.
namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class SessionHeader {
        /// <summary>
        /// This is written as the sessionId child of the header element, in the service namespace
        /// set by XmlType.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string sessionId { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class addresourceresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class addresult {
        /// <summary>
        /// XmlElement on an array writes each item as its own records element, with no container
        /// element around them. A null array writes no records elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("records", Order=0)]
        public ewarebase[] records { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class aisid : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class aresource : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class aresourceid : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class company : ewarebase {
    }

    /// <summary>
    /// crmfield keeps its values in private fields behind properties. Each setter reports the
    /// change through RaisePropertyChanged, which it inherits from ewarebase.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class crmfield : ewarebase {
        /// <summary>
        /// The Specified fields are kept apart from the value fields because int and bool cannot be
        /// null to mark a value as absent.
        /// </summary>
        private int lengthField;
        private bool lengthFieldSpecified;
        private bool requiredField;
        private bool requiredFieldSpecified;
        private string nameField;
        private string typeField;
        /// <summary>
        /// Order 0 to 3 fix the element sequence as length, required, name, type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
                // The notification carries the property's own name, so a listener can tell which
                // value changed.
                this.RaisePropertyChanged("length");
            }
        }
        /// <summary>
        /// XmlSerializer writes length only while lengthSpecified is true, and it sets the flag to
        /// true when it reads a length element. XmlIgnore keeps the flag itself out of the XML. For
        /// example, a crmfield built in code with length 50 but lengthSpecified left false sends no
        /// length at all.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lengthSpecified {
            get {
                return this.lengthFieldSpecified;
            }
            set {
                this.lengthFieldSpecified = value;
                this.RaisePropertyChanged("lengthSpecified");
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool required {
            get {
                return this.requiredField;
            }
            set {
                this.requiredField = value;
                this.RaisePropertyChanged("required");
            }
        }
        /// <summary>
        /// requiredSpecified controls the required element in the same way that lengthSpecified
        /// controls length.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requiredSpecified {
            get {
                return this.requiredFieldSpecified;
            }
            set {
                this.requiredFieldSpecified = value;
                this.RaisePropertyChanged("requiredSpecified");
            }
        }
        /// <summary>
        /// Strings need no Specified flag, because a null name is simply not written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class crmid : ewarebase {
        /// <summary>
        /// A C# member cannot share its class's name, so the member is called crmid1 and mapped
        /// back to the crmid element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("crmid", Order=0)]
        public int crmid1 { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class crmrecord : ewarebase {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string entityname { get; set; }
        /// <summary>
        /// Each recordfield becomes a separate records element, written after entityname.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("records", Order=1)]
        public recordfield[] records { get; set; }
    }

    /// <summary>
    /// The @ only escapes the C# keywords string and decimal; XmlSerializer writes these enum
    /// values as string and decimal.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum crmrecordtype {
        @string,
        datetime,
        integer,
        @decimal,
        crmrecord,
        multiselectfield,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class deleteresult {
        /// <summary>
        /// The success flag comes before the count of deleted records.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool deletesuccess { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int numberdeleted { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class getallmetadataresult {
        /// <summary>
        /// Each tableinfo is written as a separate tables element, with no container element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("tables", Order=0)]
        public tableinfo[] tables { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class getmetadataresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class idbase : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class lead : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class multiselectfield : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class person : ewarebase {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class queryentityresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class queryidnodateresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class queryidresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class queryrecordresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class queryresult {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class updateresult {
        /// <summary>
        /// The success flag comes before the count of updated records.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool updatesuccess { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int numberupdated { get; set; }
    }

}
