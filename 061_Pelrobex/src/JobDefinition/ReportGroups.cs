/*
 * Keeps the set of report groups as child nodes of one outer XML node. Each lookup wraps a node in
 * a new ReportGroup, so the collection itself holds no state beyond that XML. Groups are found by
 * id or by hash code through XPath. Deleting or renaming a group also updates every transform in
 * the job that points at it, and deleting logs a message for each transform that is moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class ReportGroups : IEnumerable<ReportGroup>
    {
        #region Member vars
        private readonly JobDefinition _jobDef;
        #endregion

        #region Construction
        /// <summary>
        /// The default group is only created when asked for, so a new collection can start empty.
        /// </summary>
        public ReportGroups(XmlHelper helper, JobDefinition jobDefinition, bool createDefaultRptGrp)
        {
            XmlNode = helper.GenerateNode(GlobalResources.XML_REPORT_GROUP_OUTER_NODE);
            _jobDef = jobDefinition;
            if (createDefaultRptGrp)
                CreateReportGroup(JobDefinitionRsrc.RPTGRP_DEFAULT_GROUP_ID); // default report Id
        }

        public ReportGroups(XmlNode rptGrpsDefinition, JobDefinition jobDefinition)
        {
            XmlNode = rptGrpsDefinition;
            _jobDef = jobDefinition;
        }
        #endregion

        #region Properties
        public ReportGroup this[int index]
        {
            get
            {
                XmlNodeList nodes = XmlNode.SelectNodes("*");
                // A null is returned for an index past the end instead of throwing.
                return (index < nodes.Count) ? new ReportGroup(nodes[index]) : null;
            }
        }

        public ReportGroup this[string hashCode]
        {
            get
            {
                XmlNode node = GetXmlNodeByAttribute("hashcode", hashCode);
                return (node != null) ? new ReportGroup(node) : null;
            }
        }

        public XmlNode XmlNode { get; private set; }
        /// <summary>
        /// Count is what DeleteGroup checks to keep at least one group.
        /// </summary>
        public int Count { get { return XmlNode.ChildNodes.Count; } }
        #endregion

        #region IEnumerable methods
        public IEnumerator<ReportGroup> GetEnumerator()
        {
            if (XmlNode != null)
            {
                foreach (XmlNode node in XmlNode)
                    yield return new ReportGroup(node);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (XmlNode node in XmlNode)
                yield return new ReportGroup(node);
        }
        #endregion

        #region Public methods
        public ReportGroup ReportGroupById(string rptGrpId)
        {
            XmlNode node = GetXmlNodeByAttribute("id", rptGrpId);
            return (node != null) ? new ReportGroup(node) : null;
        }
        /// <summary>
        /// Group ids must be unique, and a duplicate throws. Hash codes are eight random
        /// characters, drawn again until no existing group has the same one.
        /// </summary>
        public ReportGroup CreateReportGroup(string rptGrpId)
        {
            if(ReportGroupById(rptGrpId) != null)
                throw new JobDefinitionException(String.Format(JobDefinitionRsrc.RPTGRP_DUPLICATE_REPORT_ID, rptGrpId));
            string hashCode = RandomUtils.RandomString(8, true);
            while (this[hashCode] != null)
                hashCode = RandomUtils.RandomString(8, true);
            ReportGroup rptGrp = new ReportGroup(_jobDef.XmlHelper, hashCode, rptGrpId);
            XmlHelper.InsertNode(rptGrp.RptGrpNode, XmlNode);
            return rptGrp;
        }

        /// <summary>
        /// An unknown hash code does nothing.
        /// </summary>
        public void DeleteGroup(string hashCode)
        {
            XmlNode node = GetXmlNodeByAttribute("hashcode", hashCode);
            if (node != null)
            {
                string rptGrpId = this[hashCode].ReportGroupId;
                // The last group can never be removed; the check runs before anything is changed.
                if (Count <= 1)
                    throw new JobDefinitionException(String.Format(JobDefinitionRsrc.RPTGRP_MUST_HAVE_1_RPTGRP, rptGrpId));
                if(node != null)
                    XmlNode.RemoveChild(node);
                // Transforms that used the deleted group move to whichever group is now first, and
                // a message is logged for each one.
                ReassignTransformReportGroup(rptGrpId, this[0].ReportGroupId, true);
            }
        }

        /// <summary>
        /// Renaming changes only the id attribute, so the hash code stays stable. Transforms
        /// pointing at the old id are moved silently.
        /// </summary>
        public void RenameGroup(string hashCode, string newRptGrpId)
        {
            XmlNode node = GetXmlNodeByAttribute("hashcode", hashCode);
            if (node != null)
            {
                ReportGroup rptGrp = new ReportGroup(node);
                string existingRptGrpId = rptGrp.ReportGroupId;
                rptGrp.ReportGroupId = newRptGrpId;
                ReassignTransformReportGroup(existingRptGrpId, newRptGrpId, false);
            }
        }
        #endregion

        #region Private methods
        private void ReassignTransformReportGroup(string currentRptGrpId, string newRptGrpTo, bool logMessages)
        {
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if (transformDef.AuditDefinition.ReportGroup == currentRptGrpId)
                {
                    transformDef.AuditDefinition.ReportGroup = newRptGrpTo;
                    if (logMessages)
                        _jobDef.Errors.Add(new JobDefinitionException(String.Format(JobDefinitionRsrc.RPTGRP_REASSIGN_ON_DELETE_MSG, transformDef.TransformId, newRptGrpTo)));
                }
            }
        }

        private XmlNode GetXmlNodeByAttribute(string attribute, string value)
        {
            return XmlHelper.GetNode(GlobalResources.XML_REPORT_GROUP_NODE + "[@" + attribute + "=" + XPathLiteral(value) + "]", XmlNode);
        }

        /// <summary>
        /// Quotes a value so it can be placed inside an XPath predicate. For example, O'Brien
        /// contains an apostrophe but no double quote, so it becomes "O'Brien".
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null)
                return "''";
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            // A value with both kinds of quote is split at each apostrophe. For example, a'b"c
            // becomes concat('a',"'",'b"c').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
        #endregion
    }
}
