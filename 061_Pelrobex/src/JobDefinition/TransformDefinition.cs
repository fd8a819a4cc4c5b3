using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Represents the definition of a transform which is a collection of records and their associated fields.
    /// </summary>
    public class TransformDefinition : ITransactional
    {
        #region Private Constants

        public const int TRANSFORM_ID_MAX_LENGTH = 20;

        #endregion Private Constants

        #region Private Fields

        private readonly XmlHelper _docHelper;

        private readonly JobDefinition _jobDef;
        private IOControllerDefinition _IOController;

        private ITransformTableAdapter _adapter;

        private AuditDefinition _auditDefinition;

        private List<string> _fieldAttributeTemplate;

        private string _hashCode;

        private string _parentId;

        private List<string> _recordAttributeTemplate;

        private TransformRecordDefinitions _records = new TransformRecordDefinitions();

        private XmlNode _transformCopy;

        private XmlNode _transformDefinitionNode;

        private string _transformId;

        private PropertyHelper _transformOptions;

        private TransformTypes _transformType;

        private ITransformValidator _validator;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initialises a new, empty Transform Definition with explicitly specified XmlHelper class. The instance
        /// belongs to the specified parent Job Definition.
        /// </summary>
        /// <param name="docHelper">A XmlHelper instance used to initialise all the Xml-based properties of all Xml
        /// instance members.</param>
        /// <param name="jobDef">A reference to the JobDefinition instance containing the current transform definition instance.</param>
        /// <param name="hashCode">Internal hashcode used to keep record definition instance unique within the transform.</param>
        public TransformDefinition(XmlHelper docHelper, JobDefinition jobDef, string hashCode)
        {
            // Builds an empty skeleton. The id, parentid and type attributes start empty, and the
            // options node and the specific/records node are created here, so
            // TransformRecordsNode() finds a records container from the start.
            StandaloneMode = false;
            _docHelper = docHelper;
            _jobDef = jobDef;
            _transformDefinitionNode = _docHelper.GenerateNode(GlobalResources.XML_TRANSFORM);
            AttributeHelper attrHelper = new AttributeHelper(_transformDefinitionNode);
            attrHelper.SetAttribute("id", string.Empty);
            attrHelper.SetAttribute("parentid", string.Empty);
            attrHelper.SetAttribute(GlobalResources.XML_GENERIC_TYPE_ATTR, string.Empty);
            attrHelper.SetAttribute("hashcode", hashCode);
            // The hashcode is kept both as an attribute and in the field. The attribute is what
            // InitiateTransformDef reads back when the XML is reloaded.
            _hashCode = hashCode;
            AuditDefinition = new AuditDefinition(_docHelper, this);
            XmlHelper.InsertNode(AuditDefinition.GetXmlNode(), _transformDefinitionNode);
            _transformOptions = new PropertyHelper(_docHelper);
            XmlHelper.InsertNode(_transformOptions.GetXmlNode(), _transformDefinitionNode);
            XmlNode specificTfmNode = _docHelper.GenerateNode(GlobalResources.XML_TRANSFORM_SPECIFIC_NODE);
            XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_RECORDS_NAME), specificTfmNode);
            XmlHelper.InsertNode(specificTfmNode, _transformDefinitionNode);
        }

        /// <summary>
        /// Initialises the Transform Definition Class with an existing transform definition xml. This constructor
        /// will set up the instance in standalone mode where there is no parent Job Definition.
        /// </summary>
        /// <param name="transformDefinitionXml">An xml representation of the Transformation defintion.</param>
        /// <exception cref="System.InvalidOperationException">Transformation definition xml contained an invalid case or
        /// a mis-spelt expected node.</exception>
        public TransformDefinition(string transformDefinitionXml)
        {
            // Standalone mode has no parent JobDefinition. ParentTransform and ChildrenTransforms
            // return null in this mode, and CreateTransformRecord does not log errors to a job.
            StandaloneMode = true;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(transformDefinitionXml);
            // Only a root element named TRANSFORM is picked up. Any other root leaves the node
            // null.
            _transformDefinitionNode = doc.SelectSingleNode("/TRANSFORM");
            _docHelper = new XmlHelper(_transformDefinitionNode);

            AuditDefinition = new AuditDefinition(_transformDefinitionNode.SelectSingleNode(GlobalResources.XML_AUDIT_OUTER_NODE), this);

            InitiateTransformDef();
        }

        /// <summary>
        /// Initialises an instance of the TransformDefinition class with a reference to a parent JobDefinition. The
        /// underlying xml element representing the TransformDefinition instance is derived from the TransformDefinitionNode
        /// parameter.
        /// </summary>
        /// <param name="docHelper">A XmlHelper instance used to initialise all the Xml-based properties of all Xml
        /// instance members.</param>
        /// <param name="jobDef">The containing parent JobDefinition instance.</param>
        /// <param name="TransformDefinition">A valid Xml element representing the TransformDefinition instance.</param>
        public TransformDefinition(XmlHelper docHelper, JobDefinition jobDef, XmlNode TransformDefinition)
        {
            StandaloneMode = false;
            _docHelper = docHelper;
            _transformDefinitionNode = TransformDefinition;
            _jobDef = jobDef;
            // The audit node is read before InitiateTransformDef runs, so it must already exist in
            // the supplied XML.
            AuditDefinition = new AuditDefinition(_transformDefinitionNode.SelectSingleNode(GlobalResources.XML_AUDIT_OUTER_NODE), this);
            InitiateTransformDef();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Represents the parent of the current transform definition instance.
        /// </summary>
        public JobDefinition JobDefinition
        {
            get
            {
                return _jobDef;
            }
        }

        /// <summary>
        /// Returns an XML element representing an AuditDefinition.
        /// </summary>
        public AuditDefinition AuditDefinition
        { get; set; }

        /// <summary>
        /// Gets if the transform has an IOController by querying the current TransformType value. Transforms of the
        /// Reader and Writer types must support an IOController instance.
        /// </summary>
        public bool HasIOController
        {
            get
            {
                // Only Reader and Writer transforms carry an IOController. This same test decides
                // whether one is created when the type is set and whether one is required when
                // loading.
                return (TransformType == TransformTypes.eRead || TransformType == TransformTypes.eWrite);
            }
        }

        /// <summary>
        /// Returns a reference to an instance of IOControllerDefinition. This property will throw an exception
        /// if it is being accessed in context where the transform does not support the IOController instance. IOControllers
        /// are only supported in Reader and Writer transform types.
        /// </summary>
        /// <exception cref="JobDefinitionException">Thrown when TransformType value is neither Reader nor Writer</exception>
        public IOControllerDefinition IOController
        {
            get
            {
                // Reading the controller on any other type throws instead of returning null.
                ExceptionExtensions.Check<JobDefinitionException>(HasIOController, JobDefinitionRsrc.TFRM_DEF_DOES_NOT_SUPPORT_IO_CONTROLLER);
                return _IOController;
            }
        }

        /// <summary>
        /// Transform options represent key/value pairs of options which impact execution of the transform and its output.
        /// </summary>
        public PropertyHelper Options
        {
            get
            {
                return _transformOptions;
            }
        }

        /// <summary>
        /// Gets or sets if the transform contains a workflow store. Workflow store may or may not be present in a transform
        /// definition. If transform does not specify a workflow state engine then workflow options are not required. If
        /// transform supports workflow it must provide WorkflowProperties instance with configuration for the state engine.
        /// </summary>
        public bool SupportsWorkflow
        {
            get
            {
                // Workflow support is inferred only from whether the workflow node is present. No
                // separate flag is stored.
                return _transformDefinitionNode.SelectSingleNode(GlobalResources.XML_WORKFLOW_NODE) != null;
            }
            set
            {
                if (value == false)
                {
                    XmlNode wfNode = _transformDefinitionNode.SelectSingleNode(GlobalResources.XML_WORKFLOW_NODE);
                    if (wfNode != null)
                    {
                        _transformDefinitionNode.RemoveChild(wfNode);
                    }
                }
                else
                {
                    // Adding a second workflow node is avoided. Setting true when the node already
                    // exists changes nothing.
                    if (SupportsWorkflow == false)
                    {
                        XmlNode wfNode = _docHelper.GenerateNode(GlobalResources.XML_WORKFLOW_NODE);
                        XmlHelper.InsertNode(wfNode, _transformDefinitionNode);
                        // The instance is constructed over the new node and then dropped. Only its
                        // effect on the XML is kept.
                        new WorkflowProperties(wfNode, _docHelper);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a WorkflowProperties instance which defines how to load Task Store (or state engines). Task Stores
        /// have to be managed as providers and specified in a WorkflowProperties instance.
        /// </summary>
        public WorkflowProperties WorkflowOptions
        {
            get
            {
                if (SupportsWorkflow)
                {
                    // A new wrapper is made over the node on every read, so two reads return
                    // different instances over the same XML.
                    return new WorkflowProperties(_transformDefinitionNode.SelectSingleNode(GlobalResources.XML_WORKFLOW_NODE));
                }
                // Returns null, rather than throwing, when the transform has no workflow node.
                return null;
            }
        }

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Gets the internal unique hashcode assigned to the transform definition instance.
        /// </summary>
        public string HashCode
        {
            get
            {
                return _hashCode;
            }
        }

        /// <summary>
        /// Gets or sets the TransformId property. The TransformId is a unique identifier which cannot be changed
        /// once it has been set.  TransformId is used to establish relationships between transforms in a nested transform setup.
        /// If we wish to change the TransformId then all Child transform's ParentId must also be adjusted.
        /// </summary>
        /// <exception cref="JobDefinitionException">Transform id is not unique.</exception>
        /// <exception cref="JobDefinitionException">Transform id must be not null or empty string.</exception>
        public string TransformId
        {
            get
            {
                return _transformId;
            }
            set
            {
                // Null or empty ids are rejected before the duplicate check runs.
                ExceptionExtensions.Check<JobDefinitionException>(string.IsNullOrEmpty(value) == false, JobDefinitionRsrc.TFM_DEF_TRANSFORM_ID_EMPTY);
                if (_transformId != value)
                {
                    // A new id that another transform in the job already uses is refused.
                    // Re-assigning the current value skips this check through the inequality
                    // above.
                    if (StandaloneMode == false && _jobDef.HasTransform(value) == true)
                    {
                        throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_DEF_DUPLICATE_TRANSFORM_ID, _transformId, value));
                    }

                    // Children are re-pointed before the own id changes. ChildrenTransforms looks
                    // them up by the current _transformId, so after the change they could no
                    // longer be found.
                    foreach (TransformDefinition item in ChildrenTransforms ?? new List<TransformDefinition>())
                    {
                        item.ParentId = value;
                    }
                    SetTransformIdInternal(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ParentId property as a string value. This value establishes a linkage between one or more transform definitions
        /// and a  its parent transform. Nestyed transforms expect a single instance of a parent transform as a datasource
        /// for linking setup but could also be linked to multiple child transforms.
        /// </summary>
        public string ParentId
        {
            get
            {
                // Never returns null. A missing parent reads as string.Empty, the same value used
                // for transforms at the top level.
                return _parentId ?? string.Empty;
            }
            set
            {
                // The change test is made before any assignment, so the re-prioritisation below
                // compares against the value held on entry.
                bool parentHasChanged = _parentId != value;
                string origParent = _parentId;

                // only set the inherted values if the transform type can support a parent
                if (TransformType != TransformTypes.eRead && string.IsNullOrEmpty(_parentId))
                {
                    _parentId = value;
                    SetInheritableValues();
                };

                _parentId = value;
                // The parentid attribute is written on every set, even when the value is
                // unchanged.
                SetAttribute("parentid", value);

                // When the parent really changes, the old sibling group is re-ordered first. This
                // transform is then placed at a priority equal to the size of the new parent's
                // sibling list.
                if (parentHasChanged && _transformType != (TransformTypes)0)
                {
                    _jobDef.RePrioritiseTransformsByParent(Priority, origParent);
                    SetPriorityInternal(_jobDef.TransformsByParent(ParentId).Count);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Transform type. The TransformType instance member can be used to change the current
        /// transform type. Changing transform type will destroy possible existing transform specific settings because
        /// the type may contain structural incompatibilites with the transform type just being applied. To circumvent
        /// the possibility of accidently destroying important configuration, clone a transform of the desired type
        /// and then copy over, field and record definitions.
        /// </summary>
        public TransformTypes TransformType
        {
            get
            {
                if (_transformType != (TransformTypes)0)
                {
                    _transformType = (TransformTypes)Convert.ToInt32(GetAttribute(GlobalResources.XML_GENERIC_TYPE_ATTR));
                }

                return _transformType;
            }
            set
            {
                _transformType = value;
                // Setting a Reader or Writer type creates a fresh IOController and appends its
                // node. Any controller node already present is removed first.
                SetAttribute("type", ((int)value).ToString());

                XmlNode oldIocNode = _transformDefinitionNode.SelectSingleNode(GlobalResources.XML_IOCTRL_OUTER_NODE);
                if (oldIocNode != null)
                {
                    _transformDefinitionNode.RemoveChild(oldIocNode);
                }

                //transform related IOControllers are strongly typed-they
                //must correspond to the transform types of calling parents
                if (HasIOController == true)
                {
                    _IOController = new IOControllerDefinition(this, _docHelper);
                    XmlHelper.InsertNode(_IOController.GetXmlNode(), _transformDefinitionNode);
                }
            }
        }

        /// <summary>
        /// Gets or sets the transform subtype property value. The range of allowable values for this property depend on the
        /// TransformType property. Reader, Writer, transformTypes have pre-defined type ranges but Custom Transformation
        /// types allow client programmers to define their own. When TransformTypes Reader or Writer are set then subtype
        /// property values must be a valid in the underlying enumeration values defined for the ReaderType and WriterType
        /// properties.
        /// </summary>
        public int TransformSubType
        {
            get
            {
                // The subtype is stored as a Reader or Writer option. Every other type reports 0
                // and refuses a set.
                switch (_transformType)
                {
                    case TransformTypes.eRead:
                        // int.Parse throws if the option is missing or not numeric.
                        return int.Parse(Options.GetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT));

                    case TransformTypes.eWrite:
                        return int.Parse(Options.GetProperty(GlobalResources.XML_ATTR_WRITER_TYPE_OPT));

                    default:
                        return 0;
                }
            }
            set
            {
                switch (_transformType)
                {
                    case TransformTypes.eRead:
                        Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, value.ToString(), false);
                        break;

                    case TransformTypes.eWrite:
                        Options.SetProperty(GlobalResources.XML_ATTR_WRITER_TYPE_OPT, value.ToString(), false);
                        break;

                    default:
                        throw new JobDefinitionException(JobDefinitionRsrc.TFM_DEF_CANNOT_SET_SUBTYPE);
                }
            }
        }

        /// <summary>
        /// Gets or sets the priority order of this transform amongst its siblings.
        /// </summary>
        /// <exception cref="FormatException">The stored priority is not a valid integer.</exception>
        public int Priority
        {
            get
            {
                string priority = GetAttribute(GlobalResources.XML_TRANSFORM_PRIORITY_ATTR);
                // With no priority attribute, the transform ranks last among the siblings. For
                // example, with 3 siblings under its parent it reads as 3.
                if (string.IsNullOrEmpty(priority) == true)
                {
                    //no priotrity is mapped to bottomost in siblings list
                    return _jobDef.TransformsByParent(ParentId).Count;
                }

                int tmpPriority = 0;
                if (int.TryParse(priority, out tmpPriority) == false)
                {
                    // A non-numeric attribute throws FormatException rather than falling back to a
                    // default.
                    throw new FormatException(string.Format(JobDefinitionRsrc.TFM_DEF_INVALID_PRIORITY, priority));
                }
                return tmpPriority;
            }
            set
            {
                // get and adjust priorities of siblings that have priorities equal to the new attrib
                List<TransformDefinition> siblings = _jobDef.TransformsByParent(ParentId);
                int siblingCount = siblings.Count;

                string origPriorityStr = GetAttribute(GlobalResources.XML_TRANSFORM_PRIORITY_ATTR);
                // If the current attribute is missing or not numeric, origPriority stays 0. That 0
                // is used as the old position in the shifting below.
                int origPriority = 0;
                if (string.IsNullOrEmpty(origPriorityStr) == false)
                {
                    int.TryParse(origPriorityStr, out origPriority);
                }

                if (value <= 0 || value > siblingCount)
                {
                    throw new ArgumentOutOfRangeException("Priority", string.Format("Priority must be in range [{0}-{1}].", 1, siblingCount));
                }

                // Setting the same priority again does nothing, so the siblings are not shifted.
                if (value != origPriority)
                {
                    // The own hashcode is captured so this transform can be skipped while its
                    // siblings are renumbered.
                    string curHashCode = HashCode;

                    // The new value is written before the loop. The loop then shifts only the
                    // siblings inside the range between the old and new positions.
                    SetPriorityInternal(value);

                    //direction of move where:
                    //movements downwards from top to bottom have the following pattern of subsequent values for direction [-1, -2, …]
                    //movements upwards from bottom to top have the following pattern of subsequent values for direction of [1, 2, …]
                    int direction = 0;
                    int minMax = 0;
                    int minMin = 0;
                    // Moving up, for example from 4 to 2: siblings at 2..4 each gain 1, so 2 and 3
                    // become 3 and 4. Moving down, for example from 1 to 3: siblings at 1..3 each
                    // lose 1, so 2 and 3 become 1 and 2.
                    if (origPriority > value)
                    {
                        direction = 1;
                        minMax = value;
                        minMin = origPriority;
                    }
                    else
                    {
                        direction = -1;
                        minMax = origPriority;
                        minMin = value;
                    }

                    foreach (TransformDefinition tfDef in siblings)
                    {
                        // Transforms are compared by hashcode, not by id, because ids can be
                        // duplicated while a definition is being edited.
                        if (tfDef.HashCode == curHashCode) continue;

                        int prio = tfDef.Priority;
                        if (prio >= minMax && prio <= minMin)
                        {
                            tfDef.SetPriorityInternal(prio + direction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns or sets the ITransformValidator instance which can be used to check the transform definition for errors.
        /// </summary>
        public ITransformValidator TransformValiditor
        {
            get
            { return _validator; }
            set
            { _validator = value; }
        }

        #endregion Internal Properties

        #region Public Methods

        /// <summary>
        /// Gets the parent transform definition. If transformation definition does not have a parent then this property
        /// will return null.
        /// </summary>
        public TransformDefinition ParentTransform
        {
            get
            {
                // Returns null both in standalone mode and when the ParentId names no transform in
                // the job. An empty or wrong id therefore gives the same result.
                if (StandaloneMode || _jobDef.HasTransform(ParentId) == false)
                {
                    // a parent definition could not be found. this could be one of:
                    // 1. the parent doesn't exist (e.g. child transform)
                    // 2. incorrectly specified parent id
                    return null;
                }

                return _jobDef.TransformDefinition(ParentId);
            }
        }

        /// <summary>
        ///  Returns a list of all child transforms originating from this parent transform.
        /// </summary>
        public List<TransformDefinition> ChildrenTransforms
        {
            get
            {
                if (StandaloneMode)
                {
                    // Standalone mode returns null, not an empty list, so foreach over this
                    // property fails in that mode.
                    return null;
                }
                else
                {
                    // Children are found by the current transform id through the job, not by any
                    // stored list.
                    return _jobDef.TransformsByParent(_transformId);
                }
            }
        }

        /// <summary>
        /// Returns a list of HashCodes the transform and all its descendents.
        /// </summary>
        /// <returns>List of strings containing unique has code representative of the tranform.</returns>
        public List<string> DescendentTransformHashes()
        {
            List<string> retList = new List<string>();
            // Recurses depth first. Each child's hash comes before the hashes of its own
            // descendants.
            foreach (TransformDefinition childDef in ChildrenTransforms)
            {
                retList.Add(childDef.HashCode);
                retList.AddRange(childDef.DescendentTransformHashes());
            }
            return retList;
        }

        /// <summary>
        /// Gets the top-most records definition object in the current transform definition. The transform definition
        /// can only have one record with a ParentRecordId equal to string.empty.
        /// </summary>
        public TransformRecordDefinition TopRecordDefinition
        {
            get
            {
                // The top record is the first record filed under an empty parent id. When several
                // records have an empty parent, CheckUniqueParent reports it, but this property
                // still returns the first one.
                if (TransformRecordCount() > 0)
                {
                    return _records.ParentIdIndex[string.Empty][0];
                }
                return null;
            }
        }

        /// <summary>
        /// Returns a record definition at a specific position in the transform definition.
        /// </summary>
        /// <param name="index">0 based position of the record definition to return.</param>
        /// <returns>A record definition at the specified position or null if position is invalid.</returns>
        public TransformRecordDefinition this[int index]
        {
            get
            {
                try
                {
                    return _records.RecordIdIndex[index];
                }
                catch (ArgumentOutOfRangeException)
                {
                    // An out-of-range position returns null, while the string indexer below throws
                    // on an unknown id.
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns a record definition identified by recordId key in the transform definition.
        /// </summary>
        /// <param name="id">RecordId of the record definition to return.</param>
        /// <returns>A record definition that matches recordId or null if recordId is invalid.</returns>
        public TransformRecordDefinition this[string id]
        {
            get
            {
                TransformRecordDefinition recDef = RecordDefById(id);
                if (recDef == null)
                {
                    // An unknown id throws instead of returning null, unlike RecordDefById.
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_INVALID_RECORD_ID, id));
                }
                return recDef;
            }
        }

        /// <summary>
        /// internal property indicates if a transform defintion builder is operating without a parent JobDefinition.
        /// </summary>
        internal bool StandaloneMode
        { get; private set; }

        #endregion Public Methods

        #region Private methods

        private void InitiateTransformDef()
        {
            // Options, hashcode, ids and type are all read back from attributes. The XML is the
            // source of truth when loading.
            _transformOptions = new PropertyHelper(_transformDefinitionNode.SelectSingleNode(GlobalResources.XML_OPTIONS_NODE));
            _hashCode = GetAttribute("hashcode");
            _transformId = GetAttribute("id");
            _parentId = GetAttribute("parentid");

            string transformTypeAttrib = GetAttribute(GlobalResources.XML_GENERIC_TYPE_ATTR);
            try
            {
                // Any conversion failure is rethrown as a FormatException that names the bad type
                // value and the transform id.
                _transformType = Converter.ConvertTo<TransformTypes>(transformTypeAttrib);
            }
            catch (Exception)
            {
                throw new FormatException(string.Format(JobDefinitionRsrc.TFM_DEF_INVALID_TFM_TYPE, transformTypeAttrib, _transformId));
            }
            if (HasIOController)
            {
                // A Reader or Writer definition without an IOController node is rejected while
                // loading.
                XmlNode iocNode = _transformDefinitionNode.SelectSingleNode(GlobalResources.XML_IOCTRL_OUTER_NODE);
                if (iocNode == null)
                {
                    throw new JobDefinitionException(JobDefinitionRsrc.TFM_DEF_NO_IO_CONTROLLER);
                }
                _IOController = new IOControllerDefinition(this, iocNode);
            }

            if (_transformDefinitionNode.SelectSingleNode(GlobalResources.XML_WORKFLOW_NODE) != null)
            {
                SupportsWorkflow = true;
            }

            // The record index is built last, once the ids and type are known.
            BuildRecordDefinitionObjectModel();
        }

        /// <summary>
        /// Sets the internal value of the TransformId property.
        /// </summary>
        /// <param name="transformId"></param>
        internal void SetTransformIdInternal(string transformId)
        {
            // Bypasses the uniqueness check and the child re-pointing done by the TransformId
            // setter.
            _transformId = transformId;
            SetAttribute("id", transformId);
        }

        /// <summary>
        /// Provides foreach enumeration for all transform record definitions in the current transform definition.
        /// </summary>
        /// <returns>A collection of transform record definitions.</returns>
        public IEnumerator<TransformRecordDefinition> GetEnumerator()
        {
            // The count is taken once at the start. Records added during enumeration are not
            // visited, and removing records can make a later index invalid.
            int recCnt = TransformRecordCount();
            for (int i = 0; i < recCnt; i++)
            {
                yield return RecordDefByIndex(i);
            }
        }

        /// <summary>
        /// This override of the CreateTransformRecord method creates a child record that is beneath the topmost
        /// record. By definition the top-most record has its ParentRecordId as string.empty.
        /// </summary>
        /// <param name="recordId">A unique key with respect to other record keys in the transform. Therecord
        /// id cannot be empty string as it is reserved as the parentid of the top-most record.</param>
        /// <returns>A reference to the newly created transform record definition instance.</returns>
        /// <exception cref="System.InvalidOperationException">If the record id is not unique in the transform
        /// definition the method will throw an InvalidOperationException.</exception>
        /// <exception cref="System.InvalidOperationException">If parentId is not a record id of an existing record
        /// in the transform.</exception>
        public TransformRecordDefinition CreateTransformRecord(string recordId)
        {
            return CreateTransformRecord(recordId, string.Empty);
        }

        /// <summary>
        /// Overload of the CreateTransformRecord method which creates a new record that is a sibling of a specified
        /// record.
        /// </summary>
        /// <param name="recordId">A unique key with respect to other record keys in the transform. Therecord
        /// id cannot be empty string as it is reserved as the parentid of the top-most record.</param>
        /// <param name="incomingRecDef">Defines the siblinghood point from an existing record in the transform.</param>
        /// <returns>A reference to the newly created transform record definition instance.</returns>
        /// <exception cref="System.InvalidOperationException">If the record id is not unique in the transform
        /// definition the method will throw an InvalidOperationException.</exception>
        public TransformRecordDefinition CreateTransformRecord(string recordId, TransformRecordDefinition incomingRecDef)
        {
            // With a sibling record, the new record takes the sibling's parent. A record of another
            // transform also gives its hashcode, which ties the two transforms' records together; a
            // sibling in this transform, or no sibling, gives a fresh job hash.
            return CreateTransformRecord(recordId, incomingRecDef != null ? incomingRecDef.ParentRecordId : string.Empty,
                                         incomingRecDef != null && incomingRecDef.TransformDefinition != this ? incomingRecDef.HashCode : this.JobDefinition.GenerateHash());
        }

        /// <summary>
        /// Overload of CreateTransformRecord method used to create a new transform record definition instance
        /// passing only the recordId and parentId values.
        /// </summary>
        /// <param name="recordId">A unique key with respect to other record keys in the transform. Therecord
        /// id cannot be empty string as it is reserved as the parentid of the top-most record.</param>
        /// <param name="parentId">Mandatory parentId of other record key identified in the transform definition.</param>
        /// <returns>A reference to the newly created transform record definition instance.</returns>
        /// <exception cref="System.InvalidOperationException">If the record id is not unique in the transform
        /// definition the method will throw an InvalidOperationException.</exception>
        /// <exception cref="System.InvalidOperationException">If parentId is not an existing record id in the
        /// transform definition.</exception>
        public TransformRecordDefinition CreateTransformRecord(string recordId, string parentId)
        {
            // Needs a parent JobDefinition to generate the hash.
            return CreateTransformRecord(recordId, parentId, this.JobDefinition.GenerateHash());
        }

        /// <summary>
        /// Internal create record method intended to be public at job definition creation level where duplicate
        /// parent hashcodes can be allowed (and in most cases intended).
        /// </summary>
        /// <param name="recordId">A unique key with respect to other record keys in the transform. Therecord
        /// id cannot be empty string as it is reserved as the parentid of the top-most record.</param>
        /// <param name="parentId">Mandatory parentId of other record key identified in the transform definition.</param>
        /// <param name="parentRecordHashCode">HashCode which ties together more than one transform in a hierachichal configuration.</param>
        /// <returns>A reference to the newly created transform record definition instance.</returns>
        /// <exception cref="System.InvalidOperationException">If the record id is not unique in the transform
        /// definition the method will throw an InvalidOperationException.</exception>
        /// <exception cref="System.InvalidOperationException">If parentId is not an existing record id in the
        /// transform definition.</exception>
        internal TransformRecordDefinition CreateTransformRecord(string recordId, string parentId, string parentRecordHashCode)
        {
            // The parameter becomes the new record's own hashcode. Its value must not already be
            // in use in this transform.
            string newRecordId = parentRecordHashCode;
            try
            {
                // Duplicates are checked by record id first and then by hashcode. Both raise
                // DuplicateKeyException before anything is written to the XML.
                ExceptionExtensions.Check<DuplicateKeyException>(HasRecord(recordId) == false, string.Format(JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "Name", recordId));
                ExceptionExtensions.Check<DuplicateKeyException>(HasRecordByHash(parentRecordHashCode) == false, string.Format(JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "HashCode", newRecordId));

                XmlNode recordXmlNode = _docHelper.GenerateNode("RECORD");
                var recDef = new TransformRecordDefinition(_docHelper, this, recordXmlNode, _records);

                // Templates are applied before the id is set, so every new record gets the
                // template attributes with empty values.
                if (_fieldAttributeTemplate != null)
                {
                    recDef.FieldAttributeTemplate = _fieldAttributeTemplate;
                }

                if (_recordAttributeTemplate != null)
                {
                    foreach (string attrName in _recordAttributeTemplate)
                    {
                        recDef.SetAttribute(attrName, string.Empty);
                    }
                }

                recDef.SetRecordId(recordId);
                recDef.SetParentRecordId(parentId);
                recDef.HashCode = newRecordId;
                // The node goes into the XML before the record enters the index. A failure here
                // leaves the index without the record.
                XmlHelper.InsertNode(recordXmlNode, TransformRecordsNode());
                _records.Add(recDef);
                return recDef;
            }
            catch (JobDefinitionException ex)
            {
                // Job-level failures are added to the job's error list, which makes CommitChanges
                // fail later. The exception is still rethrown to the caller.
                if (StandaloneMode == false)
                {
                    _jobDef.Errors.Add(ex);
                }
                throw;
            }
        }

        /// <summary>
        /// Deletes all record definitions in the transform.
        /// </summary>
        public void DeleteAllRecords()
        {
            // Clears the records node and then rebuilds, leaving the index empty.
            TransformRecordsNode().RemoveAll();
            BuildRecordDefinitionObjectModel();
        }

        /// <summary>
        /// Deletes a record definition specified by the recordId key. The top-most record cannot be deleted
        /// from the transform definition.
        /// </summary>
        /// <param name="recordId">A reference to the record to delete from the transform definition.</param>
        /// <param name="repositionChildren">If there are multiple records that are children of this record, setting
        /// repositionChildren causes all child records parentId to be repositioned to the parentId of the record
        /// being deleted</param>
        /// <exception cref="JobDefinitionException">If the method is used an attempt to delete the
        /// top-most record it will throw a JobDefinitionException.</exception>
        public void DeleteRecord(string recordId, bool repositionChildren)
        {
            if (HasRecord(recordId))
            {
                TransformRecordDefinition recDef = RecordDefById(recordId);
                string parentId = recDef.ParentRecordId;

                // Only the sole record with an empty parent is protected. When several records
                // share an empty parent, any one of them can be deleted.
                if (parentId == string.Empty && TransformRecordsByParent(parentId).Count == 1)
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_CANNOT_REMOVE_TOP_RECORD, recordId));
                }

                // The children must be re-pointed before the record is removed, while
                // ChildrenRecords can still reach them. Without repositioning, they keep pointing
                // at a missing parent id.
                if (repositionChildren)
                {
                    // Reposition all the children....
                    foreach (TransformRecordDefinition childRecDef in recDef.ChildrenRecords)
                    {
                        childRecDef.SetParentRecordId(parentId);
                    }
                }

                XmlNode recordNode = recDef.GetXmlNode();
                TransformRecordsNode().RemoveChild(recordNode);

                // The index is rebuilt from the XML instead of being edited in place, so the hash,
                // id and parent indexes all drop the record together.
                BuildRecordDefinitionObjectModel();
            }
        }

        /// <summary>
        /// Used to specify a collection of attributes records (sub-nodes AttributeDefinition node).
        /// </summary>
        /// <param name="recordAttributes">Collection of string values representing attribute names for record definitions.
        /// Use this collection to ensure that all record definitions have the range of attributes.</param>
        /// <param name="resetExisting">If set to true will collection all existing records and reset their attributes to specified
        /// attribute name list.</param>
        public void SetRecordAttributeTemplate(List<string> recordAttributes, bool resetExisting)
        {
            // The template list is held by reference. Later changes to the caller's list affect
            // records created afterwards.
            _recordAttributeTemplate = recordAttributes;
            if (resetExisting)
            {
                foreach (TransformRecordDefinition recDef in this)
                {
                    //reset the values when an attribute already exists
                    recDef.RemoveCustomAttributes();
                    foreach (string attrName in _recordAttributeTemplate)
                    {
                        recDef.SetAttribute(attrName, string.Empty);
                    };
                }
            }
        }

        /// <summary>
        /// Used to specify a collection of attributes for fields.
        /// </summary>
        /// <param name="fieldAttributes">Collection of string values representing attribute names for field definitions.
        /// Use this collection to ensure that all field definitions have the range of attributes.</param>
        /// <param name="resetExisting">If set to true will collection all existing fields and reset their attributes to specified
        /// attribute name list.</param>
        public void SetFieldAttributeTemplate(List<string> fieldAttributes, bool resetExisting)
        {
            _fieldAttributeTemplate = fieldAttributes;
            if (resetExisting)
            {
                foreach (TransformRecordDefinition recDef in this)
                {
                    // The field template is also handed to each record, so fields created later
                    // receive it.
                    recDef.FieldAttributeTemplate = _fieldAttributeTemplate;
                    foreach (TransformRecordField field in recDef)
                    {
                        field.RemoveCustomAttributes();
                        foreach (string attrName in _fieldAttributeTemplate)
                        {
                            field.SetAttribute(attrName, string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// HasRecord method checks if a transform record definition instance, which is identified by the recordId key,
        /// is already in the transform definition instance.
        /// </summary>
        /// <param name="recordId">A key used to identify a unique transform record definition instance.</param>
        /// <returns>True if a transform record definition instance identified by recordId parameter is already in the
        /// transform; false otherwise.</returns>
        public bool HasRecord(string recordId)
        {
            return _records.RecordIdIndex.Contains(recordId);
        }

        /// <summary>
        /// HasRecordByHash method checks if a transform record definition instance, which is identified by a hashcode,
        /// is already in the transform.
        /// </summary>
        /// <param name="hashCode">A string representation of the unique hashcode used to identify member definition
        /// instances.</param>
        /// <returns>True if the hashcode is already in use for an existing (or about to be created) record definition
        /// instance; false otherwise.</returns>
        public bool HasRecordByHash(string hashCode)
        {
            return _records.HashIndex.Contains(hashCode);
        }

        /// <summary>
        /// Returns a collection of string values of all record ids in the transform.
        /// </summary>
        public List<string> RecordIdList()
        {
            return TransformRecords().Select(recDef => recDef.RecordId).ToList();
        }

        /// <summary>
        /// Method returns a record defintion specified by a string key value of the recordId. Method returns null
        /// if specified recordId is not found in the transform.
        /// </summary>
        /// <param name="recordId">String key value to lookup a TransformRecordDefinition.</param>
        /// <returns>Null if the recordId is not found in the transform otherwise a valid reference to a TransformRecordDefinition.</returns>
        public TransformRecordDefinition RecordDefById(string recordId)
        {
            if (HasRecord(recordId) == false)
            {
                return null;
            }
            // The index is consulted only after HasRecord has confirmed the id exists.
            return _records.RecordIdIndex[recordId];
        }

        /// <summary>
        /// This method will find a record definition given a hashCode supplied as a parameter to the method. The method
        /// will throw an exception if the specified hashCode is not found in the transform. Use this lookup when there is
        /// possiblity to confusion around parent records that have duplicate recordId's in the transform.
        /// </summary>
        /// <param name="hashCode">A string representation of the unique hashcode used to identify member definition
        /// instances.</param>
        /// <returns>A TransformRecordDefinition if the hashcode parameter is present in the transform definition's index
        /// of hashcodes.</returns>
        /// <exception cref="JobDefinitionException">If hashCode parameter is not found in the list of hashcode's.</exception>
        public TransformRecordDefinition RecordDefByHash(string hashCode)
        {
            try
            {
                return _records.HashIndex[hashCode];
            }
            catch (KeyNotFoundException)
            {
                // Unlike RecordDefById, a missing hash throws, and the message names the transform
                // id.
                throw new JobDefinitionException(string.Format("Invalid hashcode [{0}] in transform [{1}].", hashCode, _transformId));
            }
        }

        /// <summary>
        /// Returns a record defintion located by a specific ordinal in the datamodel.
        /// </summary>
        /// <param name="index">Zero based ordinal position where the record resides an exsiting transform.</param>
        /// <returns>A valid reference to a TransformRecordDefinition.</returns>
        public TransformRecordDefinition RecordDefByIndex(int index)
        {
            return TransformRecords()[index];
        }

        /// <summary>
        /// Returns a single integer value representing the number of records being managed by the transform instance.
        /// </summary>
        /// <returns>An integer value representing the number of records in the TransformDefinition instance.</returns>
        public int TransformRecordCount()
        {
            return _records.RecordIdIndex.Count;
        }

        /// <summary>
        /// Used to return a list of records in the current transform record definition leveraging the underlying
        /// sorted collection of TransformRecordDefinition instances.
        /// </summary>
        /// <returns>A list containing all records which have any parent record.</returns>
        public List<TransformRecordDefinition> TransformRecords()
        {
            return _records.RecordIdIndex.ToList();
        }

        /// <summary>
        /// Used to return a list of child records of a certain parent record in the current transform record
        /// definition leveraging the underlying sorted collection of TransformRecordDefinition instances.
        /// </summary>
        /// <param name="parentId">The parent identifier whose children are to be returned.</param>
        /// <returns>A list containing all the child records of the specified parent record id.</returns>
        public List<TransformRecordDefinition> TransformRecordsByParent(string parentId)
        {
            return _records.TransformRecordsByParent(parentId);
        }

        /// <summary>
        /// Used to find all records which match a specified attribute name and value.
        /// </summary>
        /// <param name="attributeName">Name of the attribute to find in record definitions.</param>
        /// <param name="attributeValue">The value of the attribute being search for in all record definitions.</param>
        /// <returns>A collection of TranformRecordDefinitions where the specified attribute name matches the
        /// specified attribute value.</returns>
        public List<TransformRecordDefinition> RecordsByAttributeValue(string attributeName, string attributeValue)
        {
            return _records.RecordIdIndex.Where(recDef => recDef.RecordAttributeByName(attributeName) == attributeValue).ToList();
        }

        /// <summary>
        /// Method to return an XmlNode that represents the aggregate transform definition instance property values.
        /// </summary>
        /// <returns>An XmlNode representing the transform definition instance in xml form.</returns>
        public XmlNode GetXmlNode()
        {
            return _transformDefinitionNode;
        }

        /// <summary>
        /// Method to return the xml of the current transform definition instance as a string.
        /// </summary>
        /// <returns>Xml string representing the parent transform.</returns>
        public string GetXml()
        {
            return _transformDefinitionNode.OuterXml;
        }

        /// <summary>
        /// Intended as internal use-only method to get a navigable start point for the stored record definitions
        /// in the definition.
        /// </summary>
        /// <returns>and XmlNode of the first node in the records node.</returns>
        private XmlNode TransformRecordsNode()
        {
            // Returns null if the specific/records path is absent, which can happen in XML loaded
            // by the other constructors.
            return _transformDefinitionNode.SelectSingleNode(GlobalResources.XML_TRANSFORM_SPECIFIC_NODE + "/" + GlobalResources.XML_NODE_RECORDS_NAME);
        }

        /// <summary>
        /// Method to create a unique record id by appending a numeric suffix to the id.
        /// </summary>
        /// <param name="id">The recordId to regenerate a unique identifier from.</param>
        /// <returns>A unique, but possible meaningless id.</returns>
        /// <exception cref="JobDefinitionException">If the method cannot generate a unique
        /// identifier within 50 iterations.</exception>
        public string GenerateUniqueRecordId(string id)
        {
            string recordId = string.Empty;

            int tries = 0;
            do
            {
                // The bare id is tried first. For example, "ORDER" is followed by "ORDER_1",
                // "ORDER_2" and so on.
                recordId = id;
                if (tries != 0)
                {
                    recordId = string.Concat(id, "_", tries.ToString());
                }

                tries++;
                // The loop throws as it builds the 50th candidate, so the last suffix actually
                // checked is _48.
                if (tries == 50)
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.TFM_DEF_CANNOT_GENERATE_UNIQUE_RECID, id));
                }
            } while (HasRecord(recordId));

            return recordId;
        }

        /// <summary>
        /// Sets the named attribute to storage within the parent transform node.
        /// </summary>
        /// <param name="name">Name of the attribute to set.</param>
        /// <param name="value">Value of the attribute to set.</param>
        public void SetAttribute(string name, object value)
        {
            AttributeHelper attributeHelper = new AttributeHelper(_transformDefinitionNode);
            attributeHelper.SetAttribute(name, value);
        }

        /// <summary>
        /// Gets the named attribute from storage on the transform node.
        /// </summary>
        /// <param name="name">Name of the attribute to get.</param>
        /// <returns>A string representation of the attribute given its name.</returns>
        public string GetAttribute(string name)
        {
            AttributeHelper attributeHelper = new AttributeHelper(_transformDefinitionNode);
            return (attributeHelper.AttributeByName(name));
        }

        /// <summary>
        /// Transposes a SystemImport instance onto a TransformDefinition instance. This method provide means to
        /// map an existing transform definition with a system import. The system import can be bulk created offline
        /// and via a server call and then applied onto a specified transform definition. The system import provides
        /// all the structural definitions for a transform onto a transform definition. For each record and field in
        /// the system import it will either try to create them in the transform according to the specified
        /// transposition options or direct transform attributes and options to match the definitions in the transform
        /// (as specified in the transposition options).
        /// </summary>
        /// <param name="systemImport">The SystemImport instance that will be used to transpose datamodel and optionally
        /// attributes and options onto the target transform.</param>
        /// <param name="options">Options governing the transposition process.</param>
        public void TransposeSystemImport(SystemImport systemImport, TranspositionOptions options)
        {
            if ((options & TranspositionOptions.CreateMissingRecords) == TranspositionOptions.CreateMissingRecords)
            {
                foreach (RecordAttributes recAttr in systemImport)
                {
                    HasRecord(recAttr.Id);
                }
            }

            // An imported option is written when the key is absent or its current value is empty.
            // An existing non-empty value is replaced only when OverwriteOptions is set.
            if ((options & TranspositionOptions.TransformOptions) == TranspositionOptions.TransformOptions)
            {
                bool overwrite = (options & TranspositionOptions.OverwriteOptions) == TranspositionOptions.OverwriteOptions;
                if (systemImport.Options != null)
                {
                    foreach (string key in systemImport.Options.Keys)
                    {
                        bool optionExists = Options.HasProperty(key);
                        if (optionExists == false || (optionExists == true && (overwrite || string.IsNullOrEmpty(Options.GetProperty(key)))))
                        {
                            Options.SetProperty(key, systemImport.Options[key], false);
                        }
                    }
                }
            }

            // do this as an add because the foreach will be concurrently made invalid
            if ((options & TranspositionOptions.CreateMissingRecords) == TranspositionOptions.CreateMissingRecords)
            {
                foreach (RecordAttributes recAttr in systemImport.Records)
                {
                    if (!HasRecord(recAttr.Id))
                    {
                        // The parent named by the import must follow the rules enforced by
                        // CreateTransformRecord. Duplicate failures there stop the whole
                        // transposition.
                        CreateTransformRecord(recAttr.Id, recAttr.ParentId);
                    }
                }
            }

            // now we have a fully matched SystemImport instance and target transform
            // iterate through all the records and attributes to establish updates
            foreach (TransformRecordDefinition recDef in this)
            {
                // Records that exist only in the transform and not in the import are left
                // untouched.
                if (systemImport.Contains(recDef.RecordId))
                {
                    RecordAttributes recAttr = systemImport[recDef.RecordId];
                    if ((options & TranspositionOptions.RecordAttributes) == TranspositionOptions.RecordAttributes)
                    {
                        recDef.Attributes.CopyAttributesOntoNode(recAttr.Attributes, (options & TranspositionOptions.OverwriteRecord) == TranspositionOptions.OverwriteRecord);
                    }

                    // Missing fields are created before attributes are copied, so the new fields
                    // also pick up their imported attributes and type.
                    if ((options & TranspositionOptions.CreateMissingFields) == TranspositionOptions.CreateMissingFields)
                    {
                        foreach (FieldAttributes fieldAttr in recAttr.Fields)
                        {
                            if (!recDef.HasField(fieldAttr.Id))
                            {
                                recDef.CreateField(fieldAttr.Id).Type = fieldAttr.FieldType;
                            }
                        }
                    }

                    if ((options & TranspositionOptions.FieldAttributes) == TranspositionOptions.FieldAttributes)
                    {
                        foreach (TransformRecordField field in recDef)
                        {
                            if (recAttr.Contains(field.Name))
                            {
                                FieldAttributes fieldAttr = recAttr[field.Name];
                                field.Attributes.CopyAttributesOntoNode(fieldAttr.Attributes, (options & TranspositionOptions.OverwriteField) == TranspositionOptions.OverwriteField);
                                // The field type always follows the import when field attributes
                                // are transposed, whatever the overwrite flag says.
                                field.Type = fieldAttr.FieldType;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internal - friend to the JobDefinition.RePriority, and TransformDefinition.set_Priority class
        /// members. The JobDefinition class controls the setting of priorities. Therefore, internal use
        /// only to prevent untoward maintenance of transform priorities.
        /// </summary>
        internal void SetPriorityInternal(int priority)
        {
            // Writes the attribute only. It neither validates the value nor shifts any siblings.
            SetAttribute(GlobalResources.XML_TRANSFORM_PRIORITY_ATTR, priority);
        }

        /// <summary>
        /// Creates a transform setup hierarchy based on tfmType and subType specified. When tfmType is
        /// set to Undefined the Transform setup will contain generic definition objects typically used to
        /// initialise custom transformation providers.
        /// </summary>
        /// <param name="tfmType">TransformTypes enumeration specifying the base transform type.</param>
        /// <param name="subType">TransformSubType property value which can be set to a defined value depend on
        /// the base transform type requested.</param>
        internal static ITransformSetup CreateTransformSetup(TransformTypes tfmType, int subType)
        {
            return new TransformSetupFactory().CreateTransformSetup(tfmType, subType);
        }

        /// <summary>
        /// Internal method used to set inheritable values of the current transform over its child transforms.
        /// </summary>
        private void SetInheritableValues()
        {
            // Needs the parent to exist already in the job. Otherwise nothing is inherited.
            if (ParentTransform != null)
            {
                // get all inheritable values - as required
                AuditDefinition.ReportGroup = ParentTransform.AuditDefinition.ReportGroup;
            }
        }

        /// <summary>
        /// Internal load method used to fill in the property values by parsing the current transform definition xml.
        /// </summary>
        internal void BuildRecordDefinitionObjectModel()
        {
            // The index is cleared and then refilled from the XML, so it never holds objects for
            // nodes that have been removed.
            _records.Clear();
            _records.AddRange(TransformRecordsFromXml());
        }

        /// <summary>
        /// Internal method to construct the object model for a set of records contained in the xml definition.
        /// </summary>
        /// <returns>A collection of TransformRecordDefintions derived from parsing the passed xml.</returns>
        private List<TransformRecordDefinition> TransformRecordsFromXml()
        {
            // A missing records node gives an empty model instead of an exception.
            if (TransformRecordsNode() == null)
            {
                return new List<TransformRecordDefinition>();
            };

            return TransformRecordsNode().SelectNodes("RECORD").Cast<XmlNode>().Select(node =>
                                                                new TransformRecordDefinition(_docHelper, this, node, _records)).ToList();
        }

        /// <summary>
        /// Checks if there are any structural problems in the current transform definition.  If the transform
        /// has validation problems a JobDefinitionException is thrown with detail of each defect.
        /// </summary>
        /// <exception cref="JobDefinitionException">Thrown with details of each problem with the transform definition.</exception>
        public void CheckTransformValidity()
        {
            List<JobDefinitionException> errors = new List<JobDefinitionException>();
            // All checks run and collect errors, so the thrown message lists every problem at once
            // rather than only the first.
            CheckTransformValidity(errors);
            if (errors.Count > 0)
            {
                throw new JobDefinitionException(@"The transformation failed validation due to the following errors:" + Environment.NewLine +
                String.Join(Environment.NewLine, errors.Select(i => (i.Message)).ToArray()));
            }
        }

        /// <summary>
        /// Private method which performs validity checks on the transform against collection of errors as specified
        /// as parameter errors.
        /// </summary>
        /// <param name="errorList">Collection of errors conditions that are populated by internal and external (ITransformValidator)
        /// testcases.</param>
        private void CheckTransformValidity(List<JobDefinitionException> errorList)
        {
            CheckUniqueParent(errorList);
            RecordIdsAreUnique(errorList);
            RecordsAreNonCyclical(errorList);
            TransformIdIsUnique(errorList);

            // External checks run after the built-in ones and append to the same list.
            if (_validator != null)
            {
                _validator.SetErrorList(errorList);
                _validator.ValidateTransform(this);
            }
        }

        /// <summary>
        /// Checks that the transform has a unique topmost parent. In cases where there is duplication of topmost parents,
        /// specifically where there are orphan records, this function will add a validation error to the collection specified
        /// as function parameter errors.
        /// </summary>
        /// <param name="errors">Collection of errors conditions that are populated by internal and external (ITransformValidator)
        /// testcases.</param>
        private void CheckUniqueParent(List<JobDefinitionException> errors)
        {
            // Assumes the parent index yields a list for the empty key.
            List<TransformRecordDefinition> parentRecords = _records.ParentIdIndex[string.Empty];
            if (parentRecords.Count > 1)
            {
                foreach (TransformRecordDefinition recDef in parentRecords)
                {
                    AddMessageToErrorCollection(errors, string.Format("Record [{0}] is declared as a parent record; the transform definition can only contain a single topmost parent.", recDef.RecordId));
                }
            }
        }

        private void RecordIdsAreUnique(List<JobDefinitionException> errors)
        {
            List<string> idList = new List<string>();
            foreach (TransformRecordDefinition recDef in this)
            {
                string id = recDef.RecordId;
                // Each repeat of an id is reported separately. An id seen three times gives two
                // messages.
                if (idList.Contains(id))
                {
                    AddMessageToErrorCollection(errors, string.Format("Duplicate record ID [{0}] encountered. Record ID's must be unique.", id));
                }
                else
                {
                    idList.Add(id);
                }
            }
        }

        private void RecordsAreNonCyclical(List<JobDefinitionException> errors)
        {
            List<string> hashList = new List<string>();
            foreach (TransformRecordDefinition recDef in this)
            {
                hashList.Clear();
                // For each record, follows its parent ids upward and stops at the top record or at
                // a parent id that is not found. Revisiting a hashcode on the way means the chain
                // loops back on itself.
                TransformRecordDefinition _recDef = recDef;
                hashList.Add(_recDef.HashCode);
                while (_recDef != null && _recDef.ParentRecordId != string.Empty)
                {
                    _recDef = RecordDefById(_recDef.ParentRecordId);
                    if (_recDef != null)
                    {
                        if (hashList.Contains(_recDef.HashCode))
                        {
                            AddMessageToErrorCollection(errors, string.Format("Cyclical reference record found for record ID [{0}] encountered.",
                                                        _recDef.RecordId));
                            // The loop stops at the first repeat, so one cycle is reported once
                            // per record whose chain reaches it.
                            break;
                        }
                        hashList.Add(_recDef.HashCode);
                    }
                }
            }
        }

        private void TransformIdIsUnique(List<JobDefinitionException> errors)
        {
            if (_jobDef != null)
            {
                foreach (TransformDefinition tfmDef in _jobDef)
                {
                    // A transform with the same id but a different hashcode is another transform.
                    // Matching on itself is excluded by the hashcode comparison.
                    if (tfmDef.TransformId == TransformId && tfmDef.HashCode != HashCode)
                    {
                        AddMessageToErrorCollection(errors, string.Format("TransformId [{0}] is not unique. Transform Id's must be unqiue.", TransformId));
                        break;
                    }
                }
            }
        }

        private void AddMessageToErrorCollection(List<JobDefinitionException> errors, string message)
        {
            errors.Add(new JobDefinitionException(message));
        }

        public void BeginTransaction()
        {
            // Fast field indexing is switched off on every record while a batch of changes is in
            // progress.
            SetFieldIndexMode(false);
        }

        public void CommitChanges()
        {
            try
            {
                // Any error logged to the job during the transaction fails the commit. This
                // includes errors from CreateTransformRecord, even ones the caller already caught.
                if (_jobDef.Errors.Count > 0)
                {
                    JobDefinitionException trse = new JobDefinitionException("The transformation failed validation due to the following errors.");
                    _jobDef.Errors.Add(trse);
                    throw trse;
                }
            }
            finally
            {
                // Runs in finally, so fast indexing is restored whether or not the commit throws.
                SetFieldIndexMode(true);
            }
        }

        public void RollBack()
        {
            // Restores indexing only. Changes already made to the XML are not undone.
            SetFieldIndexMode(true);
        }

        private void SetFieldIndexMode(bool useIndex)
        {
            // Records added later start with their own default indexing mode.
            TransformRecords().ForEach(recDef => recDef.UseFastIndex = useIndex);
        }

        #endregion Private methods
    }
}
