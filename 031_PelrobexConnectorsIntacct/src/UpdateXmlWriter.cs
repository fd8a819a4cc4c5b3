using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace Pelrobex.Connectors.Intacct
{
    /// <summary>Intacct-specific update XmlWriter.</summary>
    internal class UpdateXmlWriter : IntacctXmlWriter
    {
        public const string KEY_ATTRIBUTE_FOR_UPDATE = "key";
        // Line nodes named update<name> are renamed to <name> when they are to be inserted.
        private const string UPDATE_LINE_NODE_PREFIX = "update";

        // update<line> nodes whose line-key field had no value; renamed at Commit.
        // Keyed update<line> nodes are queued for merging at Commit.
        private readonly List<XmlNode> _pendingLineRenames = new List<XmlNode>();
        private readonly List<XmlNode> _pendingLineMerges = new List<XmlNode>();

        public UpdateXmlWriter(Assembly resourceAssembly, SystemConnectorDTO systemConnectorDTO, HttpConnection httpConnection)
            : base(resourceAssembly, systemConnectorDTO, httpConnection)
        {

        }

        protected override XmlNode CreateTransaction(Transaction transaction)
        {
            XmlNode outerTransactionNode = base.CreateTransaction(transaction);

            // Only the outermost record carries the update key; nested line records skip the
            // attribute.
            bool isOuterTransaction = transaction.Definition.ParentRecord == null;
            if (isOuterTransaction)
            {
                string updateKey = transaction.GetTransactionAttribute(KEY_ATTRIBUTE_FOR_UPDATE)?.ToString();
                // Without a key the transaction is written unchanged, with no key attribute added.
                if (String.IsNullOrEmpty(updateKey))
                {
                    return outerTransactionNode;
                }

                //The element that represents the transaction
                var context =
                    (this.GetType()
                        .BaseType.BaseType.GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(this)) as TransactionContext;
                AttributeHelper attributeHelper = new AttributeHelper(context.Context);
                attributeHelper.SetAttribute(KEY_ATTRIBUTE_FOR_UPDATE, updateKey);
            }

            return outerTransactionNode;
        }

        public override void Commit(Transaction beingComitted, ConfigurationServices configurationServices)
        {
            //Rename line-tail nodes before the node is wrapped and written.
            FlushPendingLineRenames();
            base.Commit(beingComitted, configurationServices);
        }

        public override void Commit(Transaction beingComitted, TransactionIterator.IteratorState state, ConfigurationServices configurationServices)
        {
            // Same ordering as the other Commit overload; both paths must flush or the queued
            // nodes leave with their update prefix.
            FlushPendingLineRenames();
            base.Commit(beingComitted, state, configurationServices);
        }

        protected override void WriteNodeValue(Transaction transaction, Pelrobex.Data.Transform.XmlWriter.WriteFieldCache fldCacheItem, XmlNode fieldNode, object value)
        {
            TransformRecordField fldDefinition = transaction.Definition.FieldByName(fldCacheItem.FieldName);

            // Line-key field: a blank value turns the whole <line> node into an
            // insert by renaming <update<line>> to <line>. A non-blank value is
            // written as a line_num attribute and the node left for the normal
            // update path. Either way the field node itself isn't emitted.
            if (IsLineKeyField(fldDefinition))
            {
                WriteLineKeyAsAttribute(fieldNode, value);
            }
            else
            {
                base.WriteNodeValue(transaction, fldCacheItem, fieldNode, value);
            }
        }
        private static bool IsLineKeyField(TransformRecordField fldDefinition)
        {
            // The field counts as a line key only when the "linekey" attribute exists and converts
            // to true.
            return fldDefinition.HasAttribute("linekey") && Converter.ConvertTo<bool>(fldDefinition.AttributeByName("linekey"));
        }
        private void WriteLineKeyAsAttribute(XmlNode fieldNode, object value)
        {
            // The parent of the field node is the update<line> element that gets queued below.
            var lineNode = fieldNode.ParentNode;
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                var attributeHelper = new AttributeHelper(lineNode);
                attributeHelper.SetAttribute("line_num", value.ToString());
                // Matching siblings are merged into this node at Commit.
                _pendingLineMerges.Add(lineNode);
            }
            else
            {
                _pendingLineRenames.Add(lineNode);
            }
            // The key field is always removed, so it never appears as a child element in the
            // output.
            XmlHelper.DeleteNode(fieldNode);
        }

        /// <summary>
        /// For every node queued by <see cref="WriteNodeValue"/>: merge any following sibling
        /// <c>&lt;name&gt;</c> into it; nodes whose line key was blank are then renamed from
        /// <c>update&lt;name&gt;</c> to <c>&lt;name&gt;</c>.
        /// </summary>
        private void FlushPendingLineRenames()
        {
            // Both queues are cleared after each flush so nodes from one transaction are never
            // reprocessed in the next Commit.
            foreach (XmlNode node in _pendingLineMerges)
            {
                MergeSiblingIntoLineNode(node);
            }
            _pendingLineMerges.Clear();

            foreach (XmlNode node in _pendingLineRenames)
            {
                // Blank-key nodes are merged too, so their sibling's content moves in before the
                // rename.
                MergeSiblingIntoLineNode(node);
                RenameToInsertableLineNode(node);
            }
            _pendingLineRenames.Clear();
        }

        /// <summary>
        /// Move the children of the next sibling named like the line-tail node without its
        /// <c>update</c> prefix into the line-tail node, then remove that sibling. Does
        /// nothing if the name has no such prefix or nothing follows it.
        /// </summary>
        private static void MergeSiblingIntoLineNode(XmlNode lineNode)
        {
            string name = lineNode.LocalName;
            // Prefix matching ignores case, so "UpdateLine" and "updateline" both qualify. Nodes
            // without the prefix are left alone.
            if (string.IsNullOrEmpty(name) || !name.StartsWith(UPDATE_LINE_NODE_PREFIX, StringComparison.OrdinalIgnoreCase)) return;

            string baseName = name.Substring(UPDATE_LINE_NODE_PREFIX.Length);
            if (string.IsNullOrEmpty(baseName) || lineNode.ParentNode == null) return;

            // Find a sibling with the matching local name. We search forward from the
            // line-key node so we never look at the parent or earlier siblings.
            XmlNode sibling = lineNode.NextSibling;
            // Non-element nodes such as text or comments are skipped, and names are compared
            // ignoring case. For updatesotransitem the first following <sotransitem> is taken, and
            // only that one.
            while (sibling != null && (sibling.NodeType != XmlNodeType.Element
                || !string.Equals(sibling.LocalName, baseName, StringComparison.OrdinalIgnoreCase)))
            {
                sibling = sibling.NextSibling;
            }
            if (sibling == null) return;

            // AppendChild moves nodes (it implicitly removes them from their current
            // parent), so this empties sibling entirely.
            while (sibling.FirstChild != null)
            {
                lineNode.AppendChild(sibling.FirstChild);
            }

            // Remove the now-empty sibling.
            XmlHelper.DeleteNode(sibling);
        }
        private static void RenameToInsertableLineNode(XmlNode lineNode)
        {
            string name = lineNode.LocalName;
            if (string.IsNullOrEmpty(name) || !name.StartsWith(UPDATE_LINE_NODE_PREFIX, StringComparison.OrdinalIgnoreCase)) return;

            string baseName = name.Substring(UPDATE_LINE_NODE_PREFIX.Length);
            if (string.IsNullOrEmpty(baseName) || lineNode.ParentNode == null) return;

            XmlDocument owner = lineNode.OwnerDocument;
            // XmlNode.LocalName can't be set, so a new element is built and its attributes and
            // children moved across. The new element has no namespace.
            XmlElement replacement = owner.CreateElement(baseName);
            // Copy attributes onto the new element.
            if (lineNode.Attributes != null)
            {
                foreach (XmlAttribute attr in lineNode.Attributes)
                {
                    // Attributes are cloned, not moved, because the old node is discarded right
                    // after.
                    replacement.Attributes.Append((XmlAttribute)attr.CloneNode(true));
                }
            }
            while (lineNode.FirstChild != null)
            {
                replacement.AppendChild(lineNode.FirstChild);
            }

            // ReplaceChild keeps the node's position among its siblings.
            lineNode.ParentNode.ReplaceChild(replacement, lineNode);
        }
    }
}
