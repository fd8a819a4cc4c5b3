/*
 * Holds two XML-serializable message classes: cases carries one case record as forty ordered XML
 * elements, and columnwidthresult carries a single success flag. Every property writes its private
 * backing field and then calls RaisePropertyChanged with its own name, so each assignment sends a
 * notification, even when the value is unchanged. Each int, DateTime or bool property has an
 * XmlIgnore'd partner named with a Specified suffix, which XmlSerializer reads when writing the
 * element and sets when it reads one. String properties have no partner and are left out when
 * null. To send a value-type value, a caller must set both the value and its flag.
 */
namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    /// <summary>
    /// One case record, serialized as elements in the type namespace given by XmlType;
    /// XmlSerializer matches elements by that namespace, so changing it stops incoming elements
    /// from binding to these properties. Its notification method comes from ewarebase, not from
    /// this class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class cases : ewarebase {
        
        /// <summary>
        /// Value-type fields come in pairs: the value and a flag saying whether it is present. An
        /// int defaults to 0 and cannot be null, so 0 alone cannot tell 'sent as zero' apart from
        /// 'not sent'.
        /// </summary>
        private int assigneduseridField;
        
        /// <summary>
        /// False in a new object, so assigneduserid is not written until this flag is set, whatever
        /// value the int holds.
        /// </summary>
        private bool assigneduseridFieldSpecified;
        
        private int caseidField;
        
        private bool caseidFieldSpecified;
        
        private int channelidField;
        
        private bool channelidFieldSpecified;
        
        /// <summary>
        /// A DateTime defaults to DateTime.MinValue; while closedFieldSpecified is false that value
        /// is never written, so readers should test the flag rather than compare against MinValue.
        /// </summary>
        private System.DateTime closedField;
        
        private bool closedFieldSpecified;
        
        private int closedbyField;
        
        private bool closedbyFieldSpecified;
        
        private int createdbyField;
        
        private bool createdbyFieldSpecified;
        
        private System.DateTime createddateField;
        
        private bool createddateFieldSpecified;
        
        /// <summary>
        /// String fields have no Specified partner: a null reference means absent, and
        /// XmlSerializer omits the element when it is null, while an empty string is still written
        /// as an empty element.
        /// </summary>
        private string customerrefField;
        
        private string descriptionField;
        
        private string foundverField;
        
        private System.DateTime notifytimeField;
        
        private bool notifytimeFieldSpecified;
        
        private System.DateTime openedField;
        
        private bool openedFieldSpecified;
        
        private int openedbyField;
        
        private bool openedbyFieldSpecified;
        
        private int primaryaccountidField;
        
        private bool primaryaccountidFieldSpecified;
        
        private int primarycompanyidField;
        
        private bool primarycompanyidFieldSpecified;
        
        private int primarypersonidField;
        
        private bool primarypersonidFieldSpecified;
        
        private string priorityField;
        
        private string problemnoteField;
        
        private string problemtypeField;
        
        private string productField;
        
        private string productareaField;
        
        private int productidField;
        
        private bool productidFieldSpecified;
        
        private string referenceidField;
        
        private string secterrField;
        
        private string serialnumberField;
        
        private System.DateTime slaamberclosebyField;
        
        private bool slaamberclosebyFieldSpecified;
        
        private System.DateTime slaclosebyField;
        
        private bool slaclosebyFieldSpecified;
        
        private string slaidField;
        
        private string slaseverityField;
        
        private string solutionnoteField;
        
        private string solutiontypeField;
        
        private string sourceField;
        
        private string stageField;
        
        private string statusField;
        
        private System.DateTime targetcloseField;
        
        private bool targetcloseFieldSpecified;
        
        private string targetverField;
        
        private System.DateTime timestampField;
        
        private bool timestampFieldSpecified;
        
        private int updatedbyField;
        
        private bool updatedbyFieldSpecified;
        
        private System.DateTime updateddateField;
        
        private bool updateddateFieldSpecified;
        
        private int workflowidField;
        
        private bool workflowidFieldSpecified;
        
        /// <summary>
        /// Order fixes the element sequence on write; XmlSerializer requires every serialized
        /// member of a type to have an Order once any of them does, so a new property here needs
        /// one too, and the numbers run 0 to 39 across string and value properties alike.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int assigneduserid {
            get {
                return this.assigneduseridField;
            }
            // Assigns without comparing to the old value and then notifies; it does not touch
            // assigneduseridSpecified, so setting only the value still leaves the element out of
            // the XML.
            set {
                this.assigneduseridField = value;
                // The literal must match the property name exactly, because the name is what
                // listeners receive; renaming the property means updating this string by hand.
                this.RaisePropertyChanged("assigneduserid");
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; XmlSerializer still finds it through the
        /// member-name-plus-Specified pattern and consults it when writing assigneduserid.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool assigneduseridSpecified {
            get {
                return this.assigneduseridFieldSpecified;
            }
            set {
                this.assigneduseridFieldSpecified = value;
                this.RaisePropertyChanged("assigneduseridSpecified");
            }
        }
        
        /// <summary>
        /// Example: with caseid = 42 and caseidSpecified still false, no caseid element is written;
        /// with both set, the element carries 42. After reading a message with no caseid element,
        /// caseid is 0 and caseidSpecified is false.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int caseid {
            get {
                return this.caseidField;
            }
            set {
                this.caseidField = value;
                this.RaisePropertyChanged("caseid");
            }
        }
        
        /// <summary>
        /// Setting this to true while caseid is still 0 sends an explicit zero, which a reader
        /// cannot tell apart from a real value of 0.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool caseidSpecified {
            get {
                return this.caseidFieldSpecified;
            }
            set {
                this.caseidFieldSpecified = value;
                this.RaisePropertyChanged("caseidSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int channelid {
            get {
                return this.channelidField;
            }
            set {
                this.channelidField = value;
                this.RaisePropertyChanged("channelid");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool channelidSpecified {
            get {
                return this.channelidFieldSpecified;
            }
            set {
                this.channelidFieldSpecified = value;
                this.RaisePropertyChanged("channelidSpecified");
            }
        }
        
        /// <summary>
        /// The element is written as xs:dateTime text, but only when closedSpecified is true.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime closed {
            get {
                return this.closedField;
            }
            set {
                this.closedField = value;
                this.RaisePropertyChanged("closed");
            }
        }
        
        /// <summary>
        /// Reading a message that holds a closed element sets this to true; when the element is
        /// missing it stays at whatever the object held before, false for a new instance.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closedSpecified {
            get {
                return this.closedFieldSpecified;
            }
            set {
                this.closedFieldSpecified = value;
                this.RaisePropertyChanged("closedSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int closedby {
            get {
                return this.closedbyField;
            }
            set {
                this.closedbyField = value;
                this.RaisePropertyChanged("closedby");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool closedbySpecified {
            get {
                return this.closedbyFieldSpecified;
            }
            set {
                this.closedbyFieldSpecified = value;
                this.RaisePropertyChanged("closedbySpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int createdby {
            get {
                return this.createdbyField;
            }
            set {
                this.createdbyField = value;
                this.RaisePropertyChanged("createdby");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createdbySpecified {
            get {
                return this.createdbyFieldSpecified;
            }
            set {
                this.createdbyFieldSpecified = value;
                this.RaisePropertyChanged("createdbySpecified");
            }
        }
        
        /// <summary>
        /// Like the other dates, createddate is not written unless createddateSpecified is true.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime createddate {
            get {
                return this.createddateField;
            }
            set {
                this.createddateField = value;
                this.RaisePropertyChanged("createddate");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool createddateSpecified {
            get {
                return this.createddateFieldSpecified;
            }
            set {
                this.createddateFieldSpecified = value;
                this.RaisePropertyChanged("createddateSpecified");
            }
        }
        
        /// <summary>
        /// Because strings have no Specified partner, setting customerref to null drops the element
        /// from the next serialization, and reading a message without it leaves the property null.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string customerref {
            get {
                return this.customerrefField;
            }
            set {
                this.customerrefField = value;
                this.RaisePropertyChanged("customerref");
            }
        }
        
        /// <summary>
        /// The same null-means-absent rule as customerref applies to description and to every later
        /// string property.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string foundver {
            get {
                return this.foundverField;
            }
            set {
                this.foundverField = value;
                this.RaisePropertyChanged("foundver");
            }
        }
        
        /// <summary>
        /// notifytime follows the DateTime pattern: the value and notifytimeSpecified must both be
        /// set for it to go out.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public System.DateTime notifytime {
            get {
                return this.notifytimeField;
            }
            set {
                this.notifytimeField = value;
                this.RaisePropertyChanged("notifytime");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool notifytimeSpecified {
            get {
                return this.notifytimeFieldSpecified;
            }
            set {
                this.notifytimeFieldSpecified = value;
                this.RaisePropertyChanged("notifytimeSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public System.DateTime opened {
            get {
                return this.openedField;
            }
            set {
                this.openedField = value;
                this.RaisePropertyChanged("opened");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedSpecified {
            get {
                return this.openedFieldSpecified;
            }
            set {
                this.openedFieldSpecified = value;
                this.RaisePropertyChanged("openedSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int openedby {
            get {
                return this.openedbyField;
            }
            set {
                this.openedbyField = value;
                this.RaisePropertyChanged("openedby");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool openedbySpecified {
            get {
                return this.openedbyFieldSpecified;
            }
            set {
                this.openedbyFieldSpecified = value;
                this.RaisePropertyChanged("openedbySpecified");
            }
        }
        
        /// <summary>
        /// The primary…id ints each pair with their own Specified flag; setting one flag has no
        /// effect on the others.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int primaryaccountid {
            get {
                return this.primaryaccountidField;
            }
            set {
                this.primaryaccountidField = value;
                this.RaisePropertyChanged("primaryaccountid");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primaryaccountidSpecified {
            get {
                return this.primaryaccountidFieldSpecified;
            }
            set {
                this.primaryaccountidFieldSpecified = value;
                this.RaisePropertyChanged("primaryaccountidSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int primarycompanyid {
            get {
                return this.primarycompanyidField;
            }
            set {
                this.primarycompanyidField = value;
                this.RaisePropertyChanged("primarycompanyid");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primarycompanyidSpecified {
            get {
                return this.primarycompanyidFieldSpecified;
            }
            set {
                this.primarycompanyidFieldSpecified = value;
                this.RaisePropertyChanged("primarycompanyidSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int primarypersonid {
            get {
                return this.primarypersonidField;
            }
            set {
                this.primarypersonidField = value;
                this.RaisePropertyChanged("primarypersonid");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool primarypersonidSpecified {
            get {
                return this.primarypersonidFieldSpecified;
            }
            set {
                this.primarypersonidFieldSpecified = value;
                this.RaisePropertyChanged("primarypersonidSpecified");
            }
        }
        
        /// <summary>
        /// priority is a plain string with no Specified partner, so an unset value is null and
        /// produces no element.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("priority");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string problemnote {
            get {
                return this.problemnoteField;
            }
            set {
                this.problemnoteField = value;
                this.RaisePropertyChanged("problemnote");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string problemtype {
            get {
                return this.problemtypeField;
            }
            set {
                this.problemtypeField = value;
                this.RaisePropertyChanged("problemtype");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
                this.RaisePropertyChanged("product");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string productarea {
            get {
                return this.productareaField;
            }
            set {
                this.productareaField = value;
                this.RaisePropertyChanged("productarea");
            }
        }
        
        /// <summary>
        /// productid is an int with its own flag, separate from the string product above; the two
        /// are serialized independently.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int productid {
            get {
                return this.productidField;
            }
            set {
                this.productidField = value;
                this.RaisePropertyChanged("productid");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productidSpecified {
            get {
                return this.productidFieldSpecified;
            }
            set {
                this.productidFieldSpecified = value;
                this.RaisePropertyChanged("productidSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string referenceid {
            get {
                return this.referenceidField;
            }
            set {
                this.referenceidField = value;
                this.RaisePropertyChanged("referenceid");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string secterr {
            get {
                return this.secterrField;
            }
            set {
                this.secterrField = value;
                this.RaisePropertyChanged("secterr");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string serialnumber {
            get {
                return this.serialnumberField;
            }
            set {
                this.serialnumberField = value;
                this.RaisePropertyChanged("serialnumber");
            }
        }
        
        /// <summary>
        /// slaambercloseby and slacloseby are separate DateTime elements, each gated by its own
        /// Specified flag.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public System.DateTime slaambercloseby {
            get {
                return this.slaamberclosebyField;
            }
            set {
                this.slaamberclosebyField = value;
                this.RaisePropertyChanged("slaambercloseby");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool slaamberclosebySpecified {
            get {
                return this.slaamberclosebyFieldSpecified;
            }
            set {
                this.slaamberclosebyFieldSpecified = value;
                this.RaisePropertyChanged("slaamberclosebySpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public System.DateTime slacloseby {
            get {
                return this.slaclosebyField;
            }
            set {
                this.slaclosebyField = value;
                this.RaisePropertyChanged("slacloseby");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool slaclosebySpecified {
            get {
                return this.slaclosebyFieldSpecified;
            }
            set {
                this.slaclosebyFieldSpecified = value;
                this.RaisePropertyChanged("slaclosebySpecified");
            }
        }
        
        /// <summary>
        /// slaid is a string, so unlike the SLA dates it needs no flag: assigning a non-null value
        /// is enough to have it written.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string slaid {
            get {
                return this.slaidField;
            }
            set {
                this.slaidField = value;
                this.RaisePropertyChanged("slaid");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string slaseverity {
            get {
                return this.slaseverityField;
            }
            set {
                this.slaseverityField = value;
                this.RaisePropertyChanged("slaseverity");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string solutionnote {
            get {
                return this.solutionnoteField;
            }
            set {
                this.solutionnoteField = value;
                this.RaisePropertyChanged("solutionnote");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string solutiontype {
            get {
                return this.solutiontypeField;
            }
            set {
                this.solutiontypeField = value;
                this.RaisePropertyChanged("solutiontype");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
                this.RaisePropertyChanged("source");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string stage {
            get {
                return this.stageField;
            }
            set {
                this.stageField = value;
                this.RaisePropertyChanged("stage");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        /// <summary>
        /// targetclose is not written while targetcloseSpecified is false, even if a date has been
        /// assigned.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public System.DateTime targetclose {
            get {
                return this.targetcloseField;
            }
            set {
                this.targetcloseField = value;
                this.RaisePropertyChanged("targetclose");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool targetcloseSpecified {
            get {
                return this.targetcloseFieldSpecified;
            }
            set {
                this.targetcloseFieldSpecified = value;
                this.RaisePropertyChanged("targetcloseSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string targetver {
            get {
                return this.targetverField;
            }
            set {
                this.targetverField = value;
                this.RaisePropertyChanged("targetver");
            }
        }
        
        /// <summary>
        /// timestamp is an ordinary DateTime element here, gated by timestampSpecified like the
        /// others.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("timestamp");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return this.timestampFieldSpecified;
            }
            set {
                this.timestampFieldSpecified = value;
                this.RaisePropertyChanged("timestampSpecified");
            }
        }
        
        /// <summary>
        /// updatedby and updateddate each have their own flag; setting one does not cause the other
        /// to be written.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int updatedby {
            get {
                return this.updatedbyField;
            }
            set {
                this.updatedbyField = value;
                this.RaisePropertyChanged("updatedby");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updatedbySpecified {
            get {
                return this.updatedbyFieldSpecified;
            }
            set {
                this.updatedbyFieldSpecified = value;
                this.RaisePropertyChanged("updatedbySpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public System.DateTime updateddate {
            get {
                return this.updateddateField;
            }
            set {
                this.updateddateField = value;
                this.RaisePropertyChanged("updateddate");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool updateddateSpecified {
            get {
                return this.updateddateFieldSpecified;
            }
            set {
                this.updateddateFieldSpecified = value;
                this.RaisePropertyChanged("updateddateSpecified");
            }
        }
        
        /// <summary>
        /// Last element, at Order 39; a property added after it would take Order 40.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int workflowid {
            get {
                return this.workflowidField;
            }
            set {
                this.workflowidField = value;
                this.RaisePropertyChanged("workflowid");
            }
        }
        
        /// <summary>
        /// As with every flag here, XmlSerializer sets this to true when it reads a workflowid
        /// element; code that builds a request must set it itself.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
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
    
    /// <summary>
    /// A reply type with a single boolean result. Unlike cases it has no base type and implements
    /// INotifyPropertyChanged directly, so it owns its PropertyChanged event and the method that
    /// raises it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public class columnwidthresult : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// A bool defaults to false, so an explicit false cannot be told apart from a missing
        /// element without the flag below.
        /// </summary>
        private bool successField;
        
        /// <summary>
        /// Example: a reply with no success element leaves success false and this flag false; a
        /// reply containing success with the text false leaves success false but sets this flag to
        /// true.
        /// </summary>
        private bool successFieldSpecified;
        
        /// <summary>
        /// The only serialized element, so Order 0 is the whole sequence.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool success {
            get {
                return this.successField;
            }
            // The field is assigned before RaisePropertyChanged runs, so handlers already see the
            // new value when they read success.
            set {
                this.successField = value;
                this.RaisePropertyChanged("success");
            }
        }
        
        /// <summary>
        /// Ignored in the XML itself; XmlSerializer reads it when writing success and sets it when
        /// reading that element.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified {
            get {
                return this.successFieldSpecified;
            }
            set {
                this.successFieldSpecified = value;
                this.RaisePropertyChanged("successSpecified");
            }
        }
        
        /// <summary>
        /// Subscribers attach here; each raise passes this object as sender and the property name
        /// string that the setter supplied.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected, so a derived type can raise notifications for its own properties through the
        /// same event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate into a local before the null test means a handler removed on
            // another thread between the test and the call cannot turn the call into a
            // NullReferenceException; the call still reaches the handlers that were subscribed
            // when the copy was taken.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the event field is null and the method does nothing, so setters
            // are cheap when nothing listens.
            if ((propertyChanged != null)) {
                // Handlers run synchronously in subscription order, so a setter returns only after
                // all of them finish. An exception from one handler propagates out of the setter
                // after the backing field has already changed, and any later handlers are skipped.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
