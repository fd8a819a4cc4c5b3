using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// Operations on the calc records of an aggregate record. Calc records
    /// are held under an outer element below the aggregate record's node;
    /// each is identified by its <c>fldName</c> attribute and carries its
    /// description and condition as attributes on the same node.
    /// </summary>
    public static class AggregateCalcRecords
    {
        /// <summary>
        /// Number of random characters minted for a new calc-record id.
        /// </summary>
        private const int CALC_RECORD_ID_LENGTH = 8;

        /// <summary>
        /// All of <paramref name="recordDefinition"/>'s calc records in
        /// document order. Empty if the record has no calc records.
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="recordDefinition">The aggregate record.</param>
        /// <returns>The calc records, in XML document order.</returns>
        public static List<TransformRecordDefinition> List(
                TransformDefinition transformDefinition,
                TransformRecordDefinition recordDefinition)
        {
            // A fresh list on every call, so callers may add to or remove from it without touching
            // the XML; the wrapped definitions still share the underlying nodes.
            List<TransformRecordDefinition> list =
                new List<TransformRecordDefinition>();

            // Only the first outer element is read; calc records under any later outer element of
            // the same name are not listed.
            System.Xml.XmlNode outer = recordDefinition.GetXmlNode().
                    SelectSingleNode(GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
            if (outer != null)
            {
                // Every child node is wrapped, with no filter on node type or name, so whatever
                // sits under the outer element is returned as a calc record.
                foreach (System.Xml.XmlNode child in outer)
                {
                    list.Add(Wrap(transformDefinition, child));
                }
            }
            return list;
        }

        /// <summary>
        /// Look up a calc record on the aggregate by its id (the
        /// <c>fldName</c> attribute of the calc record's XML node).
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="recordDefinition">The aggregate record.</param>
        /// <param name="calcRecordId">The calc record id.</param>
        /// <returns>The matching calc record, or null if not present.
        /// </returns>
        public static TransformRecordDefinition GetById(
                TransformDefinition transformDefinition,
                TransformRecordDefinition recordDefinition,
                string calcRecordId)
        {
            // Linear scan over a freshly built list, so each lookup is O(n) in the number of calc
            // records and rebuilds the wrappers.
            foreach (TransformRecordDefinition calcRecordDefinition in List(
                    transformDefinition, recordDefinition))
            {
                // Compared with ordinal string equality; a calc record without an id reads as an
                // empty string, so asking for the empty id matches it.
                if (CalcRecordId(calcRecordDefinition) == calcRecordId)
                {
                    return calcRecordDefinition;
                }
            }
            return null;
        }

        /// <summary>
        /// Append a new calc record under the aggregate's outer calc
        /// record element, creating the outer element if it doesn't yet
        /// exist. The new calc record gets a freshly minted id that is
        /// not used by any other calc record of the aggregate.
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="recordDefinition">The aggregate record.</param>
        /// <param name="description">Initial description. Null is stored
        /// as an empty string.</param>
        /// <param name="condition">Initial condition. Null is stored as
        /// an empty string.</param>
        /// <returns>The new calc record, minted with its id.</returns>
        public static TransformRecordDefinition Create(
                TransformDefinition transformDefinition,
                TransformRecordDefinition recordDefinition,
                string description,
                string condition)
        {
            // The outer element is found or created before the clone is taken, so a newly created
            // outer element is never part of the clone.
            System.Xml.XmlNode outer = EnsureCalcRecordOuterNode(
                    recordDefinition);

            // Start from a deep copy of the aggregate record's node,
            // without its own calc records.
            System.Xml.XmlNode newNode = recordDefinition.GetXmlNode().
                    CloneNode(true);
            // The clone would otherwise carry the aggregate's own calc records, nesting them
            // inside the new calc record.
            System.Xml.XmlNode innerOuter = newNode.SelectSingleNode(
                    GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
            if (innerOuter != null)
            {
                // Removes only the first matching element, which is a direct child of the cloned
                // node because SelectSingleNode with a bare name searches children only.
                newNode.RemoveChild(innerOuter);
            }

            // The wrapper shares the cloned node, so attributes set through it below land on the
            // appended node.
            TransformRecordDefinition created = Wrap(transformDefinition,
                    newNode);
            // The node is appended before the id is minted; MintCalcRecordId then lists it too,
            // but its id attribute is still the one copied from the aggregate, so the new id is
            // checked against that as well.
            outer.AppendChild(created.GetXmlNode());
            // Overwrites the fldName copied from the aggregate's node, so the new calc record
            // never keeps the aggregate's id.
            created.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME,
                    MintCalcRecordId(transformDefinition, recordDefinition));

            // Null description or condition becomes an empty string here, replacing any values
            // inherited from the aggregate's node.
            SetAttributes(created, description, condition);
            return created;
        }

        /// <summary>
        /// Remove a calc record from the aggregate by id. Returns false
        /// if no matching calc record exists.
        /// </summary>
        /// <param name="recordDefinition">The aggregate record.</param>
        /// <param name="calcRecordId">The calc record id.</param>
        /// <returns>True if a calc record was removed.</returns>
        public static bool Delete(
                TransformRecordDefinition recordDefinition,
                string calcRecordId)
        {
            // Reads the node directly rather than through List, so no wrappers are built; only the
            // first outer element is searched.
            System.Xml.XmlNode outer = recordDefinition.GetXmlNode().
                    SelectSingleNode(GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
            if (outer == null)
            {
                return false;
            }

            // Returning straight after RemoveChild keeps the foreach from going on over a
            // collection that has just changed; only the first match is removed.
            foreach (System.Xml.XmlNode child in outer)
            {
                // Non-element children such as text or comments have null Attributes, so this line
                // would throw on them.
                System.Xml.XmlNode idAttr = child.Attributes.
                        GetNamedItem(GlobalResources.XML_ATTR_FLD_NAME);
                // A child without a fldName attribute is skipped, so it can never be deleted
                // through this method.
                if (idAttr != null && idAttr.InnerText == calcRecordId)
                {
                    outer.RemoveChild(child);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the description and condition on an existing calc record.
        /// Pass <c>null</c> for an attribute to clear it.
        /// </summary>
        /// <param name="calcRecordDefinition">The calc record to edit.
        /// </param>
        /// <param name="description">New description or null to clear.
        /// </param>
        /// <param name="condition">New condition or null to clear.</param>
        public static void SetAttributes(
                TransformRecordDefinition calcRecordDefinition,
                string description,
                string condition)
        {
            // Both attributes are always written, so clearing leaves an empty attribute rather
            // than removing it.
            calcRecordDefinition.SetAttribute(
                    GlobalResources.XML_ATTR_TFM_AGG_REC_DESC,
                    description ?? string.Empty);
            calcRecordDefinition.SetAttribute(
                    GlobalResources.XML_ATTR_TFM_AGG_CONDITION,
                    condition ?? string.Empty);
        }

        /// <summary>
        /// Read the calc record's id (the value of its
        /// <c>fldName</c> attribute). Empty string if not set.
        /// </summary>
        /// <param name="calcRecordDefinition">The calc record.</param>
        /// <returns>The id, or an empty string.</returns>
        public static string CalcRecordId(
                TransformRecordDefinition calcRecordDefinition) =>
                calcRecordDefinition.RecordAttributeByName(
                        GlobalResources.XML_ATTR_FLD_NAME) ?? string.Empty;

        /// <summary>
        /// Read the calc record's description, or an empty string.
        /// </summary>
        /// <param name="calcRecordDefinition">The calc record.</param>
        /// <returns>The description.</returns>
        public static string Description(
                TransformRecordDefinition calcRecordDefinition) =>
                calcRecordDefinition.RecordAttributeByName(
                        GlobalResources.XML_ATTR_TFM_AGG_REC_DESC) ??
                        string.Empty;

        /// <summary>
        /// Read the calc record's condition, or an empty string.
        /// </summary>
        /// <param name="calcRecordDefinition">The calc record.</param>
        /// <returns>The condition.</returns>
        public static string Condition(
                TransformRecordDefinition calcRecordDefinition) =>
                calcRecordDefinition.RecordAttributeByName(
                        GlobalResources.XML_ATTR_TFM_AGG_CONDITION) ??
                        string.Empty;

        /// <summary>
        /// True if the transform's delete-details option lists this
        /// calc record.
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="recordId">The calc record id.</param>
        /// <returns>Whether the calc record is listed.</returns>
        public static bool GetDeleteChildRecords(
                TransformDefinition transformDefinition,
                string recordId) =>
                transformDefinition.Options.GetPropertyList(
                        GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT).Contains(
                        recordId);

        /// <summary>
        /// Add or remove a calc record id from the transform's
        /// delete-details option. Setting true adds the id if not
        /// already present; false removes it.
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="recordId">The calc record id.</param>
        /// <param name="deleteChildRecords">The new value.</param>
        public static void SetDeleteChildRecords(
                TransformDefinition transformDefinition,
                string recordId,
                bool deleteChildRecords)
        {
            // The list is edited and written back in full; the last argument of SetPropertyList is
            // passed through unchanged.
            List<string> currentValues = transformDefinition.Options.GetPropertyList(
                    GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT);
            if (deleteChildRecords)
            {
                // The guard keeps the id from appearing twice in the option.
                if (!currentValues.Contains(recordId))
                {
                    currentValues.Add(recordId);
                }
            }
            else
            {
                // List.Remove drops only the first occurrence, so duplicates already stored would
                // survive a single call.
                currentValues.Remove(recordId);
            }
            transformDefinition.Options.SetPropertyList(
                    GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT, currentValues,
                    true);
        }

        /// <summary>
        /// Mint a fresh random calc-record id, retrying until it differs
        /// from every id currently held by the aggregate's calc records.
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="recordDefinition">The aggregate record.</param>
        /// <returns>The new id.</returns>
        private static string MintCalcRecordId(
                TransformDefinition transformDefinition,
                TransformRecordDefinition recordDefinition)
        {
            // Ids are gathered once into a set, so each retry is a constant-time check.
            HashSet<string> existing = new HashSet<string>();
            foreach (TransformRecordDefinition calcRecordDefinition in List(
                    transformDefinition, recordDefinition))
            {
                existing.Add(CalcRecordId(calcRecordDefinition));
            }
            string candidate = RandomUtils.RandomString(
                    CALC_RECORD_ID_LENGTH, true);
            // The loop ends only when a candidate is not in the set; there is no cap on retries.
            while (existing.Contains(candidate))
            {
                candidate = RandomUtils.RandomString(
                        CALC_RECORD_ID_LENGTH, true);
            }
            return candidate;
        }

        /// <summary>
        /// Find or create the aggregate's outer calc record element.
        /// </summary>
        /// <param name="recordDefinition">The aggregate record.</param>
        /// <returns>The outer element's XmlNode.</returns>
        private static System.Xml.XmlNode EnsureCalcRecordOuterNode(
                TransformRecordDefinition recordDefinition)
        {
            System.Xml.XmlNode recordNode = recordDefinition.GetXmlNode();
            System.Xml.XmlNode outer = recordNode.SelectSingleNode(
                    GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
            if (outer == null)
            {
                // The element is created with an empty namespace URI in the record's own document,
                // so SelectSingleNode by the bare name finds it later.
                outer = recordNode.OwnerDocument.CreateNode(
                        System.Xml.XmlNodeType.Element,
                        GlobalResources.XML_NODE_TFM_AGG_CALC_REC,
                        string.Empty);
                // Appended last, after the record's other children.
                recordNode.AppendChild(outer);
            }
            return outer;
        }

        /// <summary>
        /// Wrap an existing calc-record XmlNode in a fresh
        /// <see cref="TransformRecordDefinition"/> sharing the same XmlNode.
        /// </summary>
        /// <param name="transformDefinition">The owning transform.
        /// </param>
        /// <param name="calcRecNode">The calc-record node (child of the
        /// outer calc record element).</param>
        /// <returns>The wrapped definition.</returns>
        private static TransformRecordDefinition Wrap(
                TransformDefinition transformDefinition,
                System.Xml.XmlNode calcRecNode)
        {
            // Each call makes a new wrapper around the same node, so two wrappers for one calc
            // record are different objects over shared XML.
            return new TransformRecordDefinition(
                    transformDefinition.JobDefinition.XmlHelper,
                    transformDefinition, calcRecNode, null);
        }
    }
}
