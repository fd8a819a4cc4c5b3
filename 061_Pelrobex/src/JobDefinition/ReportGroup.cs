/*
 * Wraps one report-group XML node that holds an id attribute, a hashcode attribute and a child
 * options node with the email subject and email group. The first constructor builds a new node,
 * while the second wraps a node that already exists. Property reads and writes go straight to that
 * XML, so several wrappers over the same node all see the same values.
 */
using System;
using System.Xml;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    public class ReportGroup
    {
        #region Member vars
        private readonly PropertyHelper _properties;
        #endregion

        #region Construction
        /// <summary>
        /// Builds a detached node; the caller has to insert RptGrpNode into the document, as
        /// ReportGroups.CreateReportGroup does.
        /// </summary>
        public ReportGroup(XmlHelper helper, string hashCode, string id)
        {
            HashCode = hashCode;
            RptGrpNode = helper.GenerateNode(GlobalResources.XML_REPORT_GROUP_NODE);
            new AttributeHelper(RptGrpNode).SetAttribute("id", id);
            new AttributeHelper(RptGrpNode).SetAttribute("hashcode", HashCode);
            _properties = new PropertyHelper(helper);
            // A new group starts with the default results subject and an empty email group.
            SetProperty(GlobalResources.XML_ATTR_LOG_EMAIL_SUBJECT_OPT, GlobalResources.AUD_LOG_TRANSFORM_RESULTS_DEFAULT_SUBJECT);
            SetProperty(GlobalResources.XML_ATTR_LOG_EMAIL_GROUP_OPT, string.Empty);
            XmlHelper.InsertNode(_properties.GetXmlNode(), RptGrpNode);
        }

        /// <summary>
        /// The node is expected to contain an options child for the properties to read from.
        /// </summary>
        public ReportGroup(XmlNode rptGrpDefinition)
        {
            RptGrpNode = rptGrpDefinition;
            // The hash code is read only once here, while ReportGroupId reads the attribute again
            // on every access.
            HashCode = new AttributeHelper(RptGrpNode).AttributeByName("hashcode");
            _properties = new PropertyHelper(RptGrpNode.SelectSingleNode(GlobalResources.XML_OPTIONS_NODE));
        }
        #endregion

        #region Properties
        public string HashCode { get; private set; }
        public string ReportGroupId
        {
            get { return new AttributeHelper(RptGrpNode).AttributeByName("id"); }
            internal set {new AttributeHelper(RptGrpNode).SetAttribute("id", value); }
        }

        public string EmailSubject
        {
            get { return GetProperty(GlobalResources.XML_ATTR_LOG_EMAIL_SUBJECT_OPT); }
            set { SetProperty(GlobalResources.XML_ATTR_LOG_EMAIL_SUBJECT_OPT, value); }
        }

        public string EmailGroup
        {
            get { return GetProperty(GlobalResources.XML_ATTR_LOG_EMAIL_GROUP_OPT); }
            set { SetProperty(GlobalResources.XML_ATTR_LOG_EMAIL_GROUP_OPT, value); }
        }

        internal XmlNode RptGrpNode { get; private set; }
        #endregion

        #region Private methods

        private string GetProperty(string name)
        {
            return _properties.GetProperty(name);
        }

        private void SetProperty(string name, string value)
        {
            _properties.SetProperty(name, value, false);
        }
        #endregion
    }
}
