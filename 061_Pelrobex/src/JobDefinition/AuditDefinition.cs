using System;
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Audit definition root class
    /// </summary>
    public class AuditDefinition
    {
        /// <summary>
        /// XmlNode that defines the audit element
        /// </summary>
        private readonly XmlNode _auditDefinition;
        /// <summary>
        /// Property helpler for managing options in <see cref="_auditDefinition"/>
        /// </summary>
        private readonly PropertyHelper _properties;
        /// <summary>
        /// Transform definition in which this audit definition exists
        /// </summary>
        private readonly TransformDefinition _tfmDef;

        /// <summary>
        /// Creates an audit definition inside <see cref="tfmDef"/>
        /// </summary>
        /// <param name="helper">XML Helper class for generating xml nodes</param>
        /// <param name="tfmDef">Transform Definition for the audit definition to exist within</param>
        public AuditDefinition(XmlHelper helper, TransformDefinition tfmDef)
        {
            _auditDefinition = helper.GenerateNode(GlobalResources.XML_AUDIT_OUTER_NODE);
            _properties = new PropertyHelper(helper);
            LogStart = false;
            LogEnd = false;
            ReportWarnings = false;
            SummaryHeader = string.Empty;
            // Without a job definition or with no report groups, ReportGroup is never set here and
            // reads back whatever the options node gives for an unset property.
            if (tfmDef.JobDefinition != null && tfmDef.JobDefinition.ReportGroups.Count > 0)
                ReportGroup = tfmDef.JobDefinition.ReportGroups[0].ReportGroupId;
            // A transform with no job definition falls back to continuing on error; otherwise it
            // inherits the job-wide error action.
            ErrorAction = tfmDef.JobDefinition != null ? tfmDef.JobDefinition.ErrorAction : eTransformErrorAction.eTransformErrorActionContinue;
            // The summary list property is created here as an empty value before the list is
            // cleared, so later list operations find the property in place.
            _properties.SetProperty(GlobalResources.XML_ATTR_LOG_AUD_SUMMARY_OPT, string.Empty, true);
            ClearAuditSummary();
            // The options node is attached under the audit node; the node-based constructor relies
            // on finding it again by the options node name.
            InsertAuditNode(_properties.GetXmlNode());
            // _tfmDef is assigned last, so the ErrorAction getter must not run during
            // construction, since it falls back through _tfmDef.
            _tfmDef = tfmDef;
        }

        /// <summary>
        /// Creates an audit definition from an existing node
        /// </summary>
        /// <param name="auditDefinition">Xml that defines the audit definition</param>
        /// <param name="tfmDef">Transform definition that defines the audit definition</param>
        public AuditDefinition(XmlNode auditDefinition, TransformDefinition tfmDef)
        {
            _auditDefinition = auditDefinition;
            _tfmDef          = tfmDef;
            // Nothing is added to the node here; a node without an options child is passed to
            // PropertyHelper as null.
            _properties      = new PropertyHelper(_auditDefinition.SelectSingleNode(GlobalResources.XML_OPTIONS_NODE));
        }

        /// <summary>
        /// Indicate whether to report a transform starting
        /// </summary>
        public bool LogStart
        {
            get
            {
                return GetBooleanProperty(GlobalResources.XML_ATTR_LOG_DEF_LOG_START_OPT);
            }
            set
            {
                CommitValue(GlobalResources.XML_ATTR_LOG_DEF_LOG_START_OPT, Convert.ToString(value));
            }
        }

        /// <summary>
        /// Indicate whether to report a transform ending
        /// </summary>
        public bool LogEnd
        {
            get
            {
                return GetBooleanProperty(GlobalResources.XML_ATTR_LOG_DEF_LOG_END_OPT);
            }
            set
            {
                CommitValue(GlobalResources.XML_ATTR_LOG_DEF_LOG_END_OPT, Convert.ToString(value));
            }
        }

        /// <summary>
        /// Indicate whether to report a warning within an audit summary
        /// </summary>
        public bool ReportWarnings
        {
            get
            {
                return GetBooleanProperty(GlobalResources.XML_ATTR_LOG_RPT_WARN_OPT);
            }
            set
            {
                CommitValue(GlobalResources.XML_ATTR_LOG_RPT_WARN_OPT, Convert.ToString(value));
            }
        }

        /// <summary>
        /// Report Group
        /// </summary>
        public string ReportGroup {
            get
            {
                return GetProperty(GlobalResources.XML_ATTR_LOG_REPORT_GROUP_OPT);
            }
            set
            {
                CommitValue(GlobalResources.XML_ATTR_LOG_REPORT_GROUP_OPT, value);
            }
        }

        /// <summary>
        /// Error action related to the transform being audited
        /// </summary>
        public eTransformErrorAction ErrorAction
        {
            get
            {
                var actionString = GetProperty(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT);
                var index        = 0;
                // A stored value is used only if it parses as an integer and names a defined enum
                // member; anything else, including "7" for an undefined member, falls back to the
                // job-wide error action. That fallback needs a transform with a job definition.
                return (!string.IsNullOrEmpty(actionString) && Int32.TryParse(actionString, out index) && Enum.IsDefined(typeof(eTransformErrorAction), index)) ? (eTransformErrorAction)index : _tfmDef.JobDefinition.ErrorAction;
            }
            set
            {
                // Stored as the enum's integer text, which the getter parses back.
                CommitValue(GlobalResources.XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT, ((int)value).ToString());
            }
        }

        /// <summary>
        /// Summary header text
        /// </summary>
        public string SummaryHeader
        {
            get
            {
                return GetProperty(GlobalResources.XML_ATTR_LOG_AUD_SUMMARY_HDR_OPT);
            }
            set
            {
                CommitValue(GlobalResources.XML_ATTR_LOG_AUD_SUMMARY_HDR_OPT, value);
            }
        }

        /// <summary>
        /// Audit summary list
        /// </summary>
        public List<string> AuditSummary
        {
            get
            {
                return _properties.GetPropertyList(GlobalResources.XML_ATTR_LOG_AUD_SUMMARY_OPT);
            }
            set
            {
                // Setting replaces the whole list rather than merging, so assigning an empty list
                // leaves an empty summary.
                ClearAuditSummary();
                for (var i = 0; i < value.Count; i++)
                {
                    _properties.AddItemToListProperty(GlobalResources.XML_ATTR_LOG_AUD_SUMMARY_OPT, value[i]);
                }
            }
        }

        /// <summary>
        /// Transform definition that contains this audit definition
        /// </summary>
        public TransformDefinition TransformDefinition
        {
            get
            {
                return _tfmDef;
            }
        }

        /// <summary>
        /// Copies the properties from the <see cref="auditDefinition"/> to this object of <see cref="AuditDefinition"/>
        /// </summary>
        /// <param name="auditDefinition">Original audit definition</param>
        public void CopyAuditDefinition(AuditDefinition auditDefinition)
        {
            LogStart       = auditDefinition.LogStart;
            LogEnd         = auditDefinition.LogEnd;
            ReportGroup    = auditDefinition.ReportGroup;
            ReportWarnings = auditDefinition.ReportWarnings;
            // ErrorAction and SummaryHeader are not copied, so the target keeps its own values for
            // those.
            AuditSummary   = auditDefinition.AuditSummary;
        }

        /// <summary>
        /// Clears the audit summary
        /// </summary>
        public void ClearAuditSummary()
        {
            _properties.ClearPropertyList(GlobalResources.XML_ATTR_LOG_AUD_SUMMARY_OPT);
        }

        /// <summary>
        /// Gets the xml node that defines the audit element
        /// </summary>
        /// <returns>xml node that defines the audit element</returns>
        public XmlNode GetXmlNode()
        {
            return _auditDefinition;
        }

        /// <summary>
        /// Gets a boolean property 
        /// </summary>
        /// <param name="name">Name of boolean property</param>
        /// <returns>Boolean value</returns>
        private bool GetBooleanProperty(string name)
        {
            var prop = GetProperty(name);
            // Numeric text is read as zero false, anything else true, so "0" gives false and "2"
            // gives true.
            if (int.TryParse(prop, out var numberValue)) return Convert.ToBoolean(numberValue);
            // Text that is neither a number nor "True" or "False" in any case, including empty,
            // reads as false.
            return bool.TryParse(prop, out var boolValue) ? boolValue : false;
        }

        /// <summary>
        /// Gets the value of the property with the name <see cref="name"/>
        /// </summary>
        /// <param name="name">Property name</param>
        /// <returns>Property Value</returns>
        private string GetProperty(string name)
        {
            return _properties.GetProperty(name);
        }

        /// <summary>
        /// Commits a value to the audit definition in memory
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="value">Property value</param>
        private void CommitValue(string name, string value)
        {
            // The third argument is false here, unlike the true passed when the constructor
            // creates the summary property.
            _properties.SetProperty(name, value, false);
        }

        /// <summary>
        /// Inserts the XmlNode auditDefinition into the current instance's _auditDefinition
        /// </summary>
        /// <param name="auditNode">XmlNode that defines the audit element</param>
        /// <exception cref="XmlHelperException">If it is unable to inesrt the node, for whatever reason, will generate an XmlHelperException</exception>
        public void InsertAuditNode(XmlNode auditNode)
        {
            XmlHelper.InsertNode(auditNode, _auditDefinition);
        }
    }
}
