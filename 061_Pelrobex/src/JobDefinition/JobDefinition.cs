using Autofac;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Pelrobex.JobDefinition {

    /// <summary>
    /// The whole state travels as the document's outer XML under a single key; the caches of
    /// transforms and hashes are rebuilt from that XML on deserialisation.
    /// </summary>
    [Serializable]
    public class JobDefinition : ITransactional, ISerializable {
        #region Fields
        internal const string ANNOTATIONS_NODE = "ANNOTATIONS";

        internal const string EXCEPTION_RPT_GRP_PROPERTY = "exceptiongroup";

        private const string SERIALIZE_KEY = "serializeJobDefinition";

        public static string CURRENT_VERSION = "6.00";

        private readonly XmlHelper _jobDocHelper;
        private readonly XmlDocument _jobDocument;
        private List<JobDefinitionException> _errors;
        private string _jobId;        
        private PropertyHelper _jobProperties;
        private ReportGroups _reportGroups;
        private Annotations _annotations;
        private XmlNode _transformsNodeCopy;
        private JobValidator _validator;
        /// <summary>
        /// Nesting depth of BeginTransaction calls; zero means no transaction is open.
        /// </summary>
        private int beginTransactionCnt;        
        /// <summary>
        /// Every hash code known to this job (records, fields, report groups, annotations, and any
        /// from GenerateHash), so new codes never collide with them.
        /// </summary>
        private HashSet<string> _usedHashes = new HashSet<string>();

        #endregion Fields

        #region Static Methods
        /// <summary>
        /// Only reads the "id" property and discards it, so a document without the job detail root
        /// node fails here before a JobDefinition is built from it.
        /// </summary>
        public static JobDefinition CreateDefintion(XmlDocument document) {
            PropertyHelper helper = new PropertyHelper(document.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));
            helper.GetProperty("id");
            return new JobDefinition(document);
        }

        /// <summary>
        /// Rebuilds a definition from the text of <see cref="ToString"/>, keeping what the XML does not hold (the
        /// monitor flag and the concurrency) from the definition it replaces.
        /// </summary>
        public static JobDefinition FromSnapshot(string snapshotXml, JobDefinition current) {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(snapshotXml);
            JobDefinition restored = new JobDefinition(document);
            restored.HasMonitor = current.HasMonitor;
            restored._concurrentInstances = current._concurrentInstances;
            return restored;
        }
        #endregion Static Methods

        #region Properties
        public List<TransformDefinition> Transforms { get; } = new List<TransformDefinition>();

        #endregion Proporties

        #region Constructors
        /// <summary>
        /// Creates a new job definition. The document is populated with defaults and 
        /// essential values needed to write a valid job definition. 
        /// </summary>
        public JobDefinition() {
            _jobDocHelper = new XmlHelper(Encoding.UTF8);
            _jobDocument = _jobDocHelper.XmlDocument;

            //to be passed back to the user
            _errors = new List<JobDefinitionException>();

            // The root node must exist before Version, the job properties and the other sections
            // are written, since each of them looks up or inserts under it.
            XmlNode grandestParent = _jobDocHelper.GenerateNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT);
            XmlHelper.InsertNode(grandestParent, _jobDocument.SelectSingleNode("/"));

            // Set before anything else so a new document always carries the current version
            // attribute on its root.
            Version = CURRENT_VERSION;

            //add in job properties node
            JobProperties = CreateJobOptions(_jobDocHelper);

            XmlHelper.InsertNode(
                    _jobDocHelper.GenerateNode(GlobalResources.XML_TRANSFORMS_PARENT),
                    grandestParent
                );

            // Report groups and annotations sections are inserted in the constructor so a fresh
            // document already has every section that InitJobDefinition and the lazy getters look
            // up.
            XmlHelper.InsertNode(new ReportGroups(_jobDocHelper, this, true).XmlNode, grandestParent);
            XmlHelper.InsertNode(new Annotations(this).AnnotationOuter, grandestParent);
        }

        /// <summary>
        /// Creates a job definition from an existing job definition file.
        /// </summary>
        /// <param name="jobDefinitionFile">File path to job definition file</param>
        public JobDefinition(string jobDefinitionFile) {
            _jobDocHelper = new XmlHelper(jobDefinitionFile);
            _jobDocument = _jobDocHelper.XmlDocument;
            InitJobDefinition();
        }

        /// <summary>
        /// Creates a job definition from a job definition file read through the given file system.
        /// </summary>
        public JobDefinition(string jobDefinitionFile, IFileSystem fileSystem)
            : this(LoadDocument(jobDefinitionFile, fileSystem)) {
        }

        /// <summary>
        /// Creates a job definition and source transforms from an existing definition
        /// </summary>
        public JobDefinition(XmlDocument jobDefNode) {
            _jobDocHelper = new XmlHelper(jobDefNode);
            _jobDocument = jobDefNode;
            InitJobDefinition();
        }

        /// <summary>
        /// Rebuilds the document from the serialised XML; XmlResolver is null so no external
        /// entities or DTDs are fetched while loading.
        /// </summary>
        protected JobDefinition(SerializationInfo info, StreamingContext context) {
            string xml = info.GetString(SERIALIZE_KEY);
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            _jobDocHelper = new XmlHelper(document);
            _jobDocument = document;
            InitJobDefinition();
        }
        #endregion Constructors
        /// <summary>
        /// Programme id found in the settings of the job defintion. Unique to the programme.
        /// </summary>
        public string JobId {
            get {
                // Read lazily and cached; an empty cached value triggers a fresh read each time,
                // so an empty id is never cached.
                if (string.IsNullOrEmpty(_jobId)) {
                    _jobId = _jobProperties.GetProperty("id");
                }
                return _jobId;
            }
            set {
                _jobId = value;
                SetJobProperty("id", value);
            }
        }

        /// <summary>
        /// Mostly for compatibility reasons. Version settings in the DTD library will need inspecting if
        /// this is refactored.
        /// </summary>
        public string Version {
            get {
                AttributeHelper helper = new AttributeHelper(_jobDocument.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));
                return helper.AttributeByName(GlobalResources.XML_JOB_DEF_VERSION_ATTR);
            }
            internal set {
                AttributeHelper helper = new AttributeHelper(_jobDocument.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));
                helper.SetAttribute(GlobalResources.XML_JOB_DEF_VERSION_ATTR, value);
            }
        }

        /// <summary>
        /// Human readable identification of the job definition.
        /// </summary>
        public string JobName {
            get {
                return _jobProperties.GetProperty(GlobalResources.XML_ATTR_FLD_NAME);
            }
            set {
                SetJobProperty(GlobalResources.XML_ATTR_FLD_NAME, value);
            }
        }

        /// <summary>
        /// Facility to enter manual comments into job definition to be optionally picked up by a 
        /// defintion version control system.
        /// </summary>
        public string Comment {
            get {
                return _jobProperties.GetProperty(GlobalResources.XML_JOB_DEF_COMMENT_ATTR);
            }
            set {
                SetJobProperty(GlobalResources.XML_JOB_DEF_COMMENT_ATTR, value);
            }
        }

        /// <summary>
        /// Transform error action. Terminate, reject, or log.
        /// </summary>
        public eTransformErrorAction ErrorAction {
            get {
                string err = _jobProperties.GetProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT);
                int result = 0;

                // Missing, non-numeric or undefined values all fall back to BAD, e.g. "7" when 7
                // is not a member returns BAD.
                if (!string.IsNullOrEmpty(err) && int.TryParse(err, out result) && Enum.IsDefined(typeof(eTransformErrorAction), result)) {
                    return (eTransformErrorAction)result;
                }

                //default for transform error
                return eTransformErrorAction.eTransformErrorActionRejectRecord;
            }
            set {
                SetJobProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT, ((int)value).ToString());
            }
        }

        /// <summary>
        /// Mainly used at data entry to configure transforms to immediately stop instance on failure.
        /// </summary>
        public eTransformFailure TransformFailAction {
            get {
                string failOption = _jobProperties.GetProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_FAIL_OPT);
                int result = 0;

                // Same fallback rule as ErrorAction, with STOP as the default.
                if (!string.IsNullOrEmpty(failOption) && int.TryParse(failOption, out result) && Enum.IsDefined(typeof(eTransformFailure), result)) {
                    return (eTransformFailure)result;
                }
                return eTransformFailure.eTransformFailureAbort;
            }
            set {
                SetJobProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_FAIL_OPT, ((int)value).ToString());
            }
        }

        private const int MAX_CONNCURENCY_WITH_MONITOR = 1;
        private int _concurrentInstances = 1;
        /// <summary>
        /// Number of job instances allowed to run at the same time; limited when a monitor is configured.
        /// </summary>
        public int ConcurrentInstances {
            get {
                // With a monitor configured the count is pinned to 1, and the setter ignores
                // values, so a value set while a monitor exists is lost rather than deferred.
                if (HasMonitor) {
                    return MAX_CONNCURENCY_WITH_MONITOR;
                }
                return _concurrentInstances;
            }
            set {
                if (!HasMonitor) {
                    _concurrentInstances = value;
                }
            }
        }

        /// <summary>
        /// Whether any of the Transforms in the 
        /// job definition contain a monitor configuration
        /// </summary>
        public bool HasMonitor {
            get; internal set;
        }

        /// <summary>
        /// Shared property object model. Essential properties used throughout polar and need defaults.
        /// </summary>
        public PropertyHelper JobProperties {
            get {
                return _jobProperties;
            }
            set {
                _jobProperties = value;
                // The setter also inserts the property node under the job root, so assigning it
                // more than once adds a node each time.
                XmlHelper.InsertNode(value.GetXmlNode(), MappingOuterNode());
            }
        }

        public XmlHelper XmlHelper {
            get { return _jobDocHelper; }
        }

        public List<JobDefinitionException> Errors {
            get { return _errors; }
        }

        internal void SetMessages(IEnumerable<string> messages) {
            _errors.AddRange(messages.Select(msg => new JobDefinitionException(msg)));
        }
        /// <summary>
        /// Used to retrieve the warning engine for this Job Definition. Checks and balances for 
        /// the Job Definition. 
        /// </summary>
        public JobValidator Validator {
            get {
                if (_validator == null) {
                    _validator = new JobValidator(this);
                }

                return _validator;
            }
        }

        /// <summary>
        /// Used to retrieve the report groups associated with this job definition.
        /// </summary>
        public ReportGroups ReportGroups {
            get {
                if (_reportGroups == null) {
                    _reportGroups = new ReportGroups(_jobDocument.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT + "/" + GlobalResources.XML_REPORT_GROUP_OUTER_NODE), this);
                }
                return _reportGroups;
            }
        }

        /// <summary>
        /// Used to retrieve the annotations associated with this job definition.
        /// </summary>
        public Annotations Annotations {
            get {
                if (_annotations == null) {
                    _annotations = new Annotations(this);
                }
                return _annotations;
            }
        }
        
        /// <summary>
        ///     Id of the report group used for exception reporting.
        /// </summary>
        /// <exception cref="JobDefinitionException">
        ///   Thrown when attempting to set the exception report group to an id which is not defined in report groups.
        /// </exception>
        public string ExceptionReportGroup {
            get { return _jobProperties.GetProperty(EXCEPTION_RPT_GRP_PROPERTY); }
            set {
                (string.IsNullOrEmpty(value) || ReportGroups.ReportGroupById(value) != null)
                    .Check<JobDefinitionException>(JobDefinitionRsrc.EXCEPTION_RPT_GRP_INVALID, value);
                // Null is stored as an empty string so the property is always present.
                SetJobProperty(EXCEPTION_RPT_GRP_PROPERTY, value ?? string.Empty);
            }
        }
        #region Methods
        /// <summary>
        /// Marks begining of a permitted changes on this job definition.
        /// </summary>
        public void BeginTransaction() {
            try {
                beginTransactionCnt++;
                // Only the outermost BeginTransaction is traced; nested calls just raise the
                // depth.
                if (beginTransactionCnt == 1) {
                    Trace.WriteLine(string.Format("BeginTransaction JobId - {0}", _jobId));
                }
            }
            catch (Exception) {
                //one of the nested transactions has failed, and just decrement what we've incremented
                //so that the next transaction is attempted
                beginTransactionCnt--;
                throw;
            }
        }
        /// <summary>
        /// Ends the current, possibly nested, transaction on this job definition.
        /// </summary>
        public void CommitChanges() {
            try {
                // Never drops below zero, so an extra CommitChanges with no open transaction is
                // harmless.
                if (beginTransactionCnt > 0) {
                    beginTransactionCnt--;
                }
            }
            catch (Exception) {
                //one of the nested transactions has failed, and just decrement what we've incremented
                //so that the next transaction is attempted
                beginTransactionCnt--;
                Trace.WriteLine(string.Format("CommitChanges Exception JobId - {0} - Xml", _jobId));
                throw;
            }

            Trace.WriteLine(string.Format("CommitChanges Success JobId - {0}", _jobId));
        }

        /// <summary>
        /// Ends all transactions, nested ones included, on this job definition.
        /// </summary>
        public void RollBack() {
            // Resets the depth in one step, closing nested transactions too; the document itself
            // is not restored here.
            beginTransactionCnt = 0;
           
            Trace.WriteLine(string.Format("RollBack Success JobId - {0}", _jobId));
        }

        private void CreateDataCopy() {
            _transformsNodeCopy = TransformsNode().CloneNode(true);
        }
      
        private void InitJobDefinition() {
            // Transforms are cached before hashes because CacheHashes walks the cached transforms.
            _jobProperties = new PropertyHelper(_jobDocument.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));

            //to be passed back to the user
            _errors = new List<JobDefinitionException>();

            //cache transforms
            CacheTransforms();

            //cache hashes
            CacheHashes();
        }

        /// <summary>
        ///  Ensures that a unique hashcode is generated.
        ///  Tries 20 times then throws error.
        /// </summary>
        /// <returns>a unique hashcode</returns>
        public string GenerateHash() {
            int cnt = 0;
            string hash = string.Empty;
            do {
                // Four-character codes give a small space, so the loop is bounded: after 20 draws
                // that all collide, a HashcodeGenerationException is thrown.
                hash = RandomUtils.RandomString(4, false);
                cnt++;
                if (cnt > 20) {
                    throw new HashcodeGenerationException(JobDefinitionRsrc.JOB_DEF_CANNOT_GEN_HASH_CODE);
                }
            }
            while (_usedHashes.Contains(hash));
            // Recorded straight away so a later call cannot return the same code.
            _usedHashes.Add(hash);
            return hash;
        }
        /// <summary>
        /// Enumerates the transforms of this job definition.
        /// </summary>
        public IEnumerator<TransformDefinition> GetEnumerator() {
            return Transforms.GetEnumerator();
        }
        /// <summary>
        /// Gets the transform definition for transform with a particular transform id. Transform id will be mapped back
        /// to hash code internally. The id is human readable and sortable.  
        /// </summary>
        /// <param name="transformId">a valid transform id</param>
        public TransformDefinition TransformDefinition(string transformId) {
            // A null id is matched as an empty string.
            return Transforms.FirstOrDefault(t => t.TransformId == (transformId ?? string.Empty));
        }
        /// <summary>
        ///     Returns a <see cref="TransformDefinition"/> for the transform with the matching <paramref name="hashCode"/>.
        /// </summary>
        /// <param name="hashCode">
        ///     <see href="https://en.wikipedia.org/wiki/Hash_function">Hashcode</see> corresponding to target <see cref="TransformDefinition"/>;
        /// </param>
        /// <returns>
        ///     The <see cref="TransformDefinition"/> corresponding to the given <paramref name="hashCode"/>;
        /// </returns>
        /// <exception cref="System.NullReferenceException">
        ///     Thrown when there is no <see cref="TransformDefinition"/> for the given <paramref name="hashCode"/>.  
        /// </exception>
        public TransformDefinition TransformDefinitionByHash(string hashCode) {
            // Throws NullReferenceException with the hash in its message when no transform
            // matches, rather than returning null.
            return Transforms.FirstOrDefault(t => t.HashCode == (hashCode ?? string.Empty))
                ?? throw new NullReferenceException(string.Format(JobDefinitionRsrc.JOB_DEF_INVALID_TFM_HASH, hashCode));
        }

        public TransformDefinition TransformDefinition(int transformId) {
            // Index into the cached list, not a transform id; an out-of-range index throws.
            return Transforms[transformId];
        }

        public override string ToString() {
            return _jobDocument.OuterXml;
        }

        public List<TransformDefinition> EntryTransforms {
            // Entry transforms are those whose parent id is empty.
            get { return TransformsByParent(string.Empty); }
        }

        public List<TransformDefinition> TransformsByParentHash(string parentHashCode) {
            // A non-empty parent hash that matches no transform throws, via
            // TransformDefinitionByHash.
            var parentId = string.IsNullOrEmpty(parentHashCode) ? string.Empty : TransformDefinitionByHash(parentHashCode).TransformId;
            return TransformsByParent(parentId);
        }

        public List<TransformDefinition> TransformsByParent(string parentId) {
            return Transforms.Where(t => t.ParentId == (parentId ?? string.Empty)).ToList();
        }

        public void DeleteTransformByHash(string hashCode) {

            // An unknown hash is ignored without error.
            if (HasTransformByHash(hashCode)) {
                var tfmDef = TransformDefinitionByHash(hashCode);

                DeleteMonitorForTransform(tfmDef);

                // Priority and parent are taken before the node is removed, because they are
                // needed to close the gap among the remaining siblings.
                int priorityBeingDeleted = tfmDef.Priority;
                string parentId = tfmDef.ParentId;
                XmlNode tfmNode = tfmDef.GetXmlNode();

                TransformsNode().RemoveChild(tfmNode);

                RePrioritiseTransformsByParent(priorityBeingDeleted, parentId);

                Transforms.Remove(tfmDef);
            }
        }

        public void DeleteMonitorForTransform(TransformDefinition tfmDef) {
            var tfmType = tfmDef.TransformType;
        }

        public bool HasTransform(string transformId) {
            return Transforms.Any(t => t.TransformId == (transformId ?? string.Empty));
        }

        public bool HasTransformByHash(string hashCode) {
            return Transforms.Any(t => t.HashCode == (hashCode ?? string.Empty));
        }

        public void SaveDocument(string filePath) {
            _jobDocHelper.SaveDocument(filePath);
        }

        /// <summary>
        /// Saves the document, indented and UTF-8, through the given file system.
        /// </summary>
        public void SaveDocument(string filePath, IFileSystem fileSystem) {
            using (var output = fileSystem.File.Create(filePath))
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 })) {
                _jobDocument.WriteTo(writer);
            }
        }

        /// <summary>
        /// The secrets ("transform hash:attribute") whose stored values could not be read back when the job was
        /// loaded, so they have to be entered again.
        /// </summary>
        public List<string> SecretsRequiringReEntry { get; } = new List<string>();

        private static XmlDocument LoadDocument(string filePath, IFileSystem fileSystem) {
            XmlDocument document = new XmlDocument { XmlResolver = null };
            using (var input = fileSystem.File.OpenRead(filePath)) {
                document.Load(input);
            }
            return document;
        }

        public ArrayList EmailGroups() {
            ArrayList result = new ArrayList();
            foreach (TransformDefinition transformDef in this) {
            }
            return result;
        }

        public XmlDocument GetXmlNode() {
            return _jobDocument;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue(SERIALIZE_KEY, _jobDocument.OuterXml);
        }

        internal void RePrioritiseTransformsByParent(int priorityRemoved, string parentId) {

            var transforms = TransformsByParent(parentId);

            // Siblings above the removed priority move down by one; e.g. removing priority 1 from
            // siblings 0,1,2 turns 2 into 1.
            if (transforms.Count >= priorityRemoved) {
                foreach (TransformDefinition aTransform in transforms) {
                    int currentPriority = aTransform.Priority;

                    if (aTransform.Priority >= priorityRemoved + 1) {
                        aTransform.SetPriorityInternal(--currentPriority);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new transform and merges with existing transform from parentTfmDef, based on type.
        /// </summary>
        /// <param name="parentTfmDef">The parent transform definition, or null for an entry transform</param>
        /// <param name="transformSetup">Setup used to initialise the new transform</param>
        /// <returns>Transform definition created by this</returns>
        public TransformDefinition CreateTransform(TransformDefinition parentTfmDef, ITransformSetup transformSetup) {
            /** this does not work in one go. for some transform types
             * a shared or derived object is required. 
             * 
             * hash code is not known until the transform is created. 
             * must be created first!!!
             */
            var result = CreateTransform();
            // The transform must exist with its hash code before setup runs, since some setups
            // need the created object.
            return InitialiseTransform(parentTfmDef, transformSetup, result);
        }

        public TransformDefinition CreateTransform() {
            string hashCode;
            do {
                // Eight-character transform codes are checked against existing transforms only,
                // not against the hash code set.
                hashCode = RandomUtils.RandomString(8, false);
            }
            while (HasTransformByHash(hashCode));

            return CreateTransform(hashCode);
        }

        public TransformDefinition CreateTransform(
            TransformDefinition parentTfmDef,
            string hashCode,
            TransformTypes tfmType,
            int subType
        ) {
            var result = CreateTransform(hashCode);
            var transSetup = Pelrobex.JobDefinition.TransformDefinition.CreateTransformSetup(tfmType, subType);
            return InitialiseTransform(parentTfmDef, transSetup, result);
        }

        public TransformDefinition CreateTransform(
            TransformDefinition parentTfmDef,
            string hashCode,
            TransformTypes tfmType,
            int subType,
            string assembly
        ) {
            var result = CreateTransform(hashCode);
            var transSetup = Pelrobex.JobDefinition.TransformDefinition.CreateTransformSetup(tfmType, subType);
            var transform = InitialiseTransform(parentTfmDef, transSetup, result);
            if (!string.IsNullOrEmpty(assembly)) {
                transform.Options.SetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT, assembly);
            }
            return transform;
        }

        private TransformDefinition CreateTransform(string hashCode) {

            TransformDefinition result = new TransformDefinition(_jobDocHelper, this, hashCode);
            // The hash serves as a temporary id until SetDefaultTransformId assigns a readable
            // one.
            result.SetTransformIdInternal(hashCode);
            //add node into tree
            XmlHelper.InsertNode(result.GetXmlNode(), TransformsNode());
            Transforms.Add(result);

            return result;
        }

        private void CacheTransforms() {
            // Only fills the cache when empty, so a second call does not duplicate transforms.
            if (Transforms.Count == 0) {
                foreach (XmlNode tfmNode in TransformsNode().SelectNodes(GlobalResources.XML_TRANSFORM)) {
                    Transforms.Add(new TransformDefinition(_jobDocHelper, this, tfmNode));
                }
            }
        }

        private void CacheHashes() {

            foreach (var transform in this) {
                // Record and field models are built here so their hash codes can be collected.
                transform.BuildRecordDefinitionObjectModel();
                foreach (var tfmRec in transform) {
                    tfmRec.BuildFieldObjectModel();
                    string hashCode = tfmRec.HashCode;

                    if (!_usedHashes.Contains(hashCode)) {
                        _usedHashes.Add(hashCode);
                    }

                    foreach (var tfmFld in tfmRec) {
                        string tfmFldHashCode = tfmFld.HashCode;

                        if (!_usedHashes.Contains(tfmFldHashCode)) {
                            _usedHashes.Add(tfmFldHashCode);
                        }
                    }
                }
            }

            var reportGroupHashcodes = ReportGroups.Select(rptGrp => rptGrp.HashCode).ToList();
            reportGroupHashcodes.ForEach(hashCode => { if (!_usedHashes.Contains(hashCode)) { _usedHashes.Add(hashCode); } });

            var annotationHashcodes = Annotations.Select(annotation => annotation.HashCode).ToList();
            annotationHashcodes.ForEach(hashCode => { if (!_usedHashes.Contains(hashCode)) { _usedHashes.Add(hashCode); } });
        }

        private void CheckVersion() {
            // A newer version than this library supports is recorded as an error instead of
            // thrown; an older version fails the check below.
            if (Convert.ToDouble(Version, System.Globalization.CultureInfo.InvariantCulture) > Convert.ToDouble(CURRENT_VERSION, System.Globalization.CultureInfo.InvariantCulture)) {
                _errors.Add(new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_DEF_VERSION_GREATER, Version, CURRENT_VERSION)));
            }
            else {
                ExceptionExtensions.Check<JobDefinitionException>(Version == CURRENT_VERSION, "Not current version");
            }
        }

        private TransformDefinition InitialiseTransform(
            TransformDefinition parentTfmDef,
            ITransformSetup transformSetup,
            TransformDefinition resultTransform
        ) {

            if (parentTfmDef != null) {
                // The parent id is set before setup so setups and the priority count see the new
                // transform under its parent.
                resultTransform.ParentId = parentTfmDef.TransformId;
                transformSetup.InitialiseTransform(resultTransform, parentTfmDef);
            }
            else {
                transformSetup.InitialiseTransform(resultTransform);
            }


            // The new transform is already in the list, so the count includes it; e.g. the third
            // child of a parent gets priority 3.
            resultTransform.SetPriorityInternal(TransformsByParent(resultTransform.ParentId).Count);

            SetDefaultTransformId(resultTransform);

            return resultTransform;
        }

        private void SetDefaultTransformId(TransformDefinition resultTransform) {
            var tfmType = resultTransform.TransformType;
            string tfmId = string.Empty;
            switch (tfmType) {
                case TransformTypes.eRead:
                    tfmId = ResourceEnumConverter.ConvertToString((eInputReaderType)resultTransform.TransformSubType);
                    break;
                case TransformTypes.eWrite:
                    tfmId = ResourceEnumConverter.ConvertToString((eOutputWriterType)resultTransform.TransformSubType);
                    break;
                default:
                    tfmId = ResourceEnumConverter.ConvertToString(tfmType);
                    break;
            }

            string transformId = tfmId;
            //duplicates id if required
            int cnt = 1;
            // Adds a numeric suffix until unique, e.g. "Sort", then "Sort_1", "Sort_2".
            while (HasTransform(transformId)) {
                transformId = string.Format("{0}_{1}", tfmId, cnt++);
            }

            resultTransform.TransformId = transformId;
        }
        #endregion Methods 
        #region Private Methods

        private XmlNode TransformsNode() {
            return MappingOuterNode().SelectSingleNode(GlobalResources.XML_TRANSFORMS_PARENT);
        }

        private XmlNode MappingOuterNode() {
            return _jobDocument.SelectSingleNode(string.Concat("/", GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));
        }

        /// <summary>
        /// Writes the id, name and comment as empty, plus the default fail and error actions that
        /// the getters fall back to.
        /// </summary>
        private PropertyHelper CreateJobOptions(XmlHelper helper) {
            PropertyHelper propHelper = new PropertyHelper(helper);
            //job identifier
            propHelper.SetProperty("id", string.Empty);
            propHelper.SetProperty(GlobalResources.XML_ATTR_FLD_NAME, string.Empty);
            propHelper.SetProperty(GlobalResources.XML_JOB_DEF_COMMENT_ATTR, string.Empty);

            //defaults
            //progressing from when a transform fails
            propHelper.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_FAIL_OPT, ((int)eTransformFailure.eTransformFailureAbort).ToString());
            //progressing from when a transform has non terminating errors
            propHelper.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT, ((int)eTransformErrorAction.eTransformErrorActionRejectRecord).ToString());
            propHelper.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT, bool.TrueString);
            propHelper.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT, ((int)eJobSendAuditReport.eSendWhenData).ToString());
            propHelper.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT, bool.TrueString);

            return propHelper;
        }

        private void SetJobProperty(string name, string value) {
            _jobProperties.SetProperty(name, value);
        }
        #endregion Private Methods
    }
}
