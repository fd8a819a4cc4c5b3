/*
 * Wraps one RECORD XML node of a transform definition and keeps an in-memory field model in step
 * with it. The node's id, parentid and hashcode attributes are cached in fields; their setters
 * write the attribute, rekey the collections that index this record, and for id and parent changes
 * propagate a revision unless the transform is standalone. Fields live both as child XML nodes and
 * in a TransformRecordFields index by name and by hash; edits touch both, and operations that
 * rearrange the XML directly rebuild the index with BuildFieldObjectModel. Enumeration yields
 * fields in name-index order from a copied snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.SortableXmlDocument;


namespace Pelrobex.JobDefinition
{
    public class TransformRecordDefinition : IEnumerator<TransformRecordField>, IEnumerable<TransformRecordField>
    {
        private readonly XmlHelper _docHelper;
        private readonly XmlNode _recordNode;
        private readonly TransformDefinition _tfmDef;
        /// <summary>
        /// Name and hash indexes over this record's fields; they must match the field nodes under
        /// _recordNode, which BuildFieldObjectModel restores.
        /// </summary>
        private TransformRecordFields _fields = new TransformRecordFields();
        /// <summary>
        /// Attribute names that CreateField adds, with empty values, to every new field lacking
        /// them; null means none.
        /// </summary>
        private List<string> _fieldAttributeTemplate;
        private string _hashCode;
        /// <summary>
        /// Owning collection, if any; its parent index is rebuilt whenever this record's parent id
        /// changes.
        /// </summary>
        private TransformRecordDefinitions _parent;
        private string _recordId;
        private string _parentRecordId;
        /// <summary>
        /// Cursor for the explicit IEnumerator members; null until Reset is called, so Current and
        /// MoveNext throw InvalidOperationException before that.
        /// </summary>
        private Enumerator _enumerator;


        /// <summary>
        /// Creates a detached RECORD node with empty id, parentid and hashcode attributes and no
        /// fields; the cached id, parent id and hash stay null until set.
        /// </summary>
        public TransformRecordDefinition(XmlHelper docHelper, TransformDefinition transformDefinition)
        {
            _docHelper = docHelper;
            _tfmDef = transformDefinition;
            _recordNode = _docHelper.GenerateNode("RECORD");
            var recordAttrs = new AttributeHelper(_recordNode);
            recordAttrs.SetAttribute("id", string.Empty);
            recordAttrs.SetAttribute("parentid", string.Empty);
            recordAttrs.SetAttribute("hashcode", string.Empty);
        }

        /// <summary>
        /// Loads an existing node: caches its id, parentid and hashcode attributes and builds the
        /// field index from its field child nodes.
        /// </summary>
        public TransformRecordDefinition(XmlHelper docHelper, TransformDefinition transformDefinition, XmlNode recordNode, TransformRecordDefinitions parent)
        {
            _docHelper = docHelper;
            _tfmDef = transformDefinition;
            _recordNode = recordNode;
            _parent = parent;

            _recordId = RecordAttributeByName("id");
            _parentRecordId = RecordAttributeByName("parentid");
            _hashCode = RecordAttributeByName("hashcode");
            BuildFieldObjectModel();
        }

        public AttributeHelper Attributes
        {
            // A new helper over the node on each get; assigning copies the given attributes onto
            // the node.
            get { return new AttributeHelper(_recordNode); }
            set { value.CopyAttributesOntoNode(_recordNode); }
        }

        public string RecordId //Record ID on parent links to this recordid.
        {
            get { return _recordId; }
            set
            {
                // Renaming order: children are fetched first, because ChildrenRecords looks them
                // up by the current id, and are moved to the new id before this record changes. If
                // setting the id or propagating the rename throws, the id is restored when it had
                // changed, the children are moved back to the old id, and the exception is
                // rethrown.
                if (_recordId != value)
                {
                    var oldRecordId = _recordId;
                    var revision = new RecordRevision(RevisionType.RenameRecord) { RecordId = _recordId, NewRecordId = value };
                    List<TransformRecordDefinition> children = ChildrenRecords;
                    RepositionChildren(value, children);
                    try
                    {
                        SetRecordId(value);
                        PropagateRevision(revision);
                    }
                    catch(Exception)
                    {
                        if (_recordId != oldRecordId)
                        {
                            SetRecordId(oldRecordId);
                        }
                        RepositionChildren(oldRecordId, children);
                        throw;
                    }
                }
            }
        }

        private void RepositionChildren(string newParentId, List<TransformRecordDefinition> children)
        {
            foreach (TransformRecordDefinition childDef in children)
            {
                childDef.ParentRecordId = newParentId;
            }
        }

        public string ParentRecordId
        {
            get { return _parentRecordId; }
            set
            {
                // Stores the new parent id, then propagates a ParentIdChange revision carrying
                // this record's id and the new parent.
                if (_parentRecordId != value)
                {
                    var revision = new RecordRevision(RevisionType.ParentIdChange);
                    revision.RecordId = _recordId;
                    revision.NewParentId = value;
                    SetParentRecordId(value);
                    PropagateRevision(revision);
                }
            }
        }

        public string HashCode
        {
            get { return _hashCode; }
            internal set
            {
                // Writes the attribute, rekeys this record in the hash collection when one is
                // attached, then caches the value.
                SetAttribute("hashcode", value);

                if (HashCollection != null)
                {
                    HashCollection.ChangeKey(this, value);
                }
                _hashCode = value;
            }
        }

        public List<string> FieldAttributeTemplate
        {
            get { return _fieldAttributeTemplate; }
            set { _fieldAttributeTemplate = value; }
        }

        public TransformDefinition TransformDefinition
        {
            get { return _tfmDef; }
        }

        public TransformRecordDefinition ParentRecord
        {
            // Resolved through the transform on each call, so it follows the current parent id.
            get { return _tfmDef.RecordDefById(ParentRecordId); }
        }

        public List<TransformRecordDefinition> ChildrenRecords
        {
            // Computed on each call from the transform by this record's current id; a list taken
            // before a rename keeps the old children.
            get { return _tfmDef.TransformRecordsByParent(RecordId); }
        }

        internal bool UseFastIndex
        {
            get { return _fields.UseIndex; }
            set { _fields.UseIndex = value; }
        }


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TransformRecordField> GetEnumerator()
        {
            // Iterates a copy of the name index, copied again by Enumerator, so fields can be
            // created or deleted inside a foreach over the record without disturbing the loop.
            using (IEnumerator<TransformRecordField> enumerator = new Enumerator(_fields.NameIndex.ToList()).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        public TransformRecordField Current
        {
            get
            {
                Pelrobex.Utils.ExceptionExtensions.Check<System.InvalidOperationException>(_enumerator != null, "Enum not started.");
                return _enumerator.Current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public bool MoveNext()
        {
            Pelrobex.Utils.ExceptionExtensions.Check<System.InvalidOperationException>(_enumerator != null, "Enum not started.");
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// Starts a new explicit enumeration over a snapshot of the fields; needed before the first
        /// MoveNext.
        /// </summary>
        public void Reset()
        {
            _enumerator = new Enumerator(_fields.NameIndex.ToList());
        }

        internal void SetFieldNamePropertyTranslation(NameAttributeIndexer translator)
        {
            _fields.SetNameIndexer(translator);
        }

        /// <summary>
        /// Removes whatever NamePropertyTranslator instance has been set depending on the record type.
        /// </summary>
        internal void RemoveFieldNameTranslator()
        {
            _fields.RemoveCustomIndexer();
        }


        /// <summary>
        /// Only a record whose transform belongs to a job definition can create fields this way,
        /// because the hash comes from the job definition.
        /// </summary>
        public TransformRecordField CreateField(string name)
        {
            if (this.TransformDefinition.JobDefinition == null)
            {
                throw new JobDefinitionException(JobDefinitionRsrc.DISCONNECTED_TFM_DEF_UNABLE_TO_EDIT);
            }

            return CreateField(name, this.TransformDefinition.JobDefinition.GenerateHash());
        }

        public TransformRecordField CreateField(string name, string hashCode)
        {
            // Duplicate names are rejected with a JobDefinitionException; a new field gets the
            // template attributes, then its node is inserted under the record node before it is
            // added to the index.
            if (!HasField(name))
            {
                var field = new TransformRecordField(_docHelper, this, name, hashCode);
                if (_fieldAttributeTemplate != null)
                {
                    foreach (string template in _fieldAttributeTemplate)
                    {
                        if (!field.Attributes.HasAttribute(template))
                        {
                            field.SetAttribute(template, string.Empty);
                        }
                    }
                }

                XmlHelper.InsertNode(field.GetXmlNode(), _recordNode);
                _fields.Add(field);
                return field;
            }
            throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_DUP_FLD_NAME, name));
        }

        /// <summary>
        /// Tries name, then name_1 through name_48, returning the first not in use; when all of
        /// those exist, the check at i == 49 throws before name_49 is tried. Example: with Amount
        /// and Amount_1 taken, the result is Amount_2.
        /// </summary>
        public string GenerateUniqueFieldName(string name)
        {
            string testName = string.Empty;
            for (var i = 0; ; i++)
            {
                testName = name;
                if (i != 0)
                {
                    testName = name + "_" + i;
                }
                if (i == 49)
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_CANNOT_GENERATE_UNIQUE_FLD, name));
                }
                if (HasField(testName) == false)
                {
                    break;
                }
            }
            return testName;
        }

        public string CreateFieldHashCode()
        {
            return this.TransformDefinition.JobDefinition.GenerateHash();
        }

        /// <summary>
        /// Keyed collections that index this record by id and by hash; when set, id and hash
        /// changes rekey this record in them.
        /// </summary>
        public IKeyedCollectionCallback<string, TransformRecordDefinition> RecordIdCollection { get; set; }
        public IKeyedCollectionCallback<string, TransformRecordDefinition> HashCollection { get; set; }

        /// <summary>
        /// Removes the field from both the index and the XML; an unknown hash is ignored.
        /// </summary>
        internal void DeleteFieldByHashCode(string hashcode)
        {
            TransformRecordField field = FieldByHash(hashcode);
            if (field != null)
            {
                _fields.Remove(field);
                XmlNode node = field.GetXmlNode();
                _recordNode.RemoveChild(node);
            }
        }

        /// <summary>
        /// An unknown or null name is ignored, since HasField guards the lookup.
        /// </summary>
        internal void DeleteFieldByName(string fieldName)
        {
            if (HasField(fieldName))
            {
                TransformRecordField tmpField = FieldByName(fieldName);
                _fields.Remove(tmpField);
                XmlNode node = tmpField.GetXmlNode();
                _recordNode.RemoveChild(node);
            }
        }


        /// <summary>
        /// Throws JobDefinitionException for an unknown name, whereas FieldByHash returns null.
        /// </summary>
        public TransformRecordField FieldByName(string name)
        {
            if (_fields.NameIndex.Contains(name) == false)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.TFM_FLD_DEF_FLD_NOT_EXIST, name));
            }
            return _fields.NameIndex[name];
        }

        /// <summary>
        /// Looks up by position in the name index, not by any field attribute.
        /// </summary>
        public TransformRecordField FieldById(int fieldId)
        {
            return _fields.NameIndex[fieldId];
        }

        public TransformRecordField FieldByHash(string hashCode)
        {
            if (_fields.HashIndex.Contains(hashCode))
            {
                return _fields.HashIndex[hashCode];
            }
            return null;
        }

        /// <summary>
        /// Counts positions in this record's enumeration order; -1 when no field has the hash.
        /// </summary>
        public int FieldIdByHashCode(string hashCode)
        {
            int index = 0;
            foreach (TransformRecordField tmpField in this)
            {
                if (tmpField.HashCode == hashCode)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public List<TransformRecordField> KeyFields
        {
            // Collects fields whose key-id attribute is "1", "2" and so on, stopping at the first
            // number that matches no field or more than one. Example: key ids 1, 2 and 4 return
            // the first two fields; if two fields share 2, only the field with 1 is returned.
            get
            {
                var keyFields = new List<TransformRecordField>();
                List<TransformRecordField> tmpFields = null;
                int i = 0;
                do
                {
                    tmpFields = FieldsByAttributeValue(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, (++i).ToString());
                    if (tmpFields.Count == 1)
                    {
                        keyFields.Add(tmpFields[0]);
                    }
                } while (tmpFields.Count == 1);
                return keyFields;
            }
        }

        public List<TransformRecordField> FieldsByAttributeValue(string attributeName, string attributeValue)
        {
            return _fields.NameIndex.Where(i => i.AttributeByName(attributeName) == attributeValue).ToList();
        }

        /// <summary>
        /// Every pair must match; the condition starts as true, so an empty query returns all
        /// fields.
        /// </summary>
        public List<TransformRecordField> FieldsByAttributeValue(List<KeyValuePair<String, String>> attributeQuery)
        {
            var condition = PredicateBuilder.True<TransformRecordField>();
            attributeQuery.ForEach(kvp => condition = PredicateBuilder.And(condition, p => p.AttributeByName(kvp.Key) == kvp.Value));
            return _fields.NameIndex.AsQueryable().Where(condition).ToList();
        }

        public List<string> FieldIds()
        {
            return _fields.NameIndex.Keys.ToList();
        }

        public List<string> FieldHashCodes()
        {
            return _fields.HashIndex.Keys.ToList();
        }

        public int FieldCount()
        {
            return _fields.NameIndex.Count;
        }


        public string RecordAttributeByName(string name)
        {
            return Attributes.AttributeByName(name);
        }

        public void SetAttribute(string name, string value)
        {
            SetAttributePrivate(name, value);
            Attributes.SetAttribute(name, value);
        }

        /// <summary>
        /// Strips every record attribute except id and parentid, hashcode included.
        /// </summary>
        public void RemoveCustomAttributes()
        {
            foreach (string attributeName in Attributes)
            {
                if (attributeName != "id" && attributeName != "parentid") Attributes.RemoveItem(attributeName);
            }
        }

        public bool HasField(string name)
        {
            // A null name counts as absent instead of reaching the index.
            if (name == null)
            {
                return false;
            }
            return _fields.NameIndex.Contains(name);
        }

        public XmlNode GetXmlNode()
        {
            return _recordNode;
        }

        /// <summary>
        /// Checks only the direct children of this record.
        /// </summary>
        public bool IsRecordImmediateSibling(string recordId)
        {
            foreach (TransformRecordDefinition child in ChildrenRecords)
            {
                if (child.RecordId == recordId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches all descendants depth-first, checking each child before recursing into it.
        /// </summary>
        public bool IsRecordNestedSibling(string recordId)
        {
            foreach (TransformRecordDefinition child in ChildrenRecords)
            {
                if (child.RecordId == recordId)
                {
                    return true;
                }

                if (child.IsRecordNestedSibling(recordId))
                {
                    return true;
                }
            }
            return false;
        }

        public void Sort(ITransformTableAdapter transformTableAdapter)
        {
            // Nothing happens when the adapter is not sortable; otherwise field nodes are sorted
            // by the adapter's attribute, read as the type matching its field type, and the field
            // index is rebuilt in the new order.
            if (transformTableAdapter.IsSortable)
            {
                TransformRecordFieldSort sortRules = transformTableAdapter.FieldSort;
                SortableXmlSorter sorter = null;

                switch (sortRules.FieldAttributeType)
                {
                    case IntManFieldTypeEnum.eBoolean:
                        sorter = new SortableXSNodeAttribute<bool>(sortRules.FieldAttributeName);
                        break;
                    case IntManFieldTypeEnum.eDate:
                        sorter = new SortableXSNodeAttribute<DateTime>(sortRules.FieldAttributeName);
                        break;
                    case IntManFieldTypeEnum.eDecimal:
                        sorter = new SortableXSNodeAttribute<decimal>(sortRules.FieldAttributeName);
                        break;
                    case IntManFieldTypeEnum.eLongInt:
                        sorter = new SortableXSNodeAttribute<int>(sortRules.FieldAttributeName);
                        break;
                    case IntManFieldTypeEnum.eString:
                        sorter = new SortableXSNodeAttribute<string>(sortRules.FieldAttributeName);
                        break;
                }

                SortableXmlDocument.Sort(_recordNode.OwnerDocument, _recordNode, sorter);
                BuildFieldObjectModel();
            }
        }

        /// <summary>
        /// Same sort as above with the attribute and type given directly and no sortable check.
        /// </summary>
        internal void Sort(string attributeName, IntManFieldTypeEnum attributeType)
        {
            SortableXmlSorter sorter = null;
            switch (attributeType)
            {
                case IntManFieldTypeEnum.eBoolean:
                    sorter = new SortableXSNodeAttribute<bool>(attributeName);
                    break;
                case IntManFieldTypeEnum.eDate:
                    sorter = new SortableXSNodeAttribute<DateTime>(attributeName);
                    break;
                case IntManFieldTypeEnum.eDecimal:
                    sorter = new SortableXSNodeAttribute<decimal>(attributeName);
                    break;
                case IntManFieldTypeEnum.eLongInt:
                    sorter = new SortableXSNodeAttribute<int>(attributeName);
                    break;
                case IntManFieldTypeEnum.eString:
                    sorter = new SortableXSNodeAttribute<string>(attributeName);
                    break;
            }

            SortableXmlDocument.Sort(_recordNode.OwnerDocument, _recordNode, sorter);
            BuildFieldObjectModel();
        }

        internal void SetParentRecordId(string newParentId)
        {
            // A null parent id is stored as an empty string, both in the cache and the attribute.
            newParentId = newParentId ?? string.Empty;
            _parentRecordId = newParentId;
            SetAttribute("parentid", newParentId);
            if (_parent != null)
            {
                _parent.RebuildParentIndex();
            }
        }

        public void SetRecordId(string newRecordId)
        {
            // _recordId still holds the old id while SetRecordIdPrivate runs, so on any failure
            // the attribute and collection key are put back to it and a JobDefinitionException
            // naming the new id is thrown. The cache changes only after success.
            try
            {
                SetRecordIdPrivate(newRecordId);
            }
            catch (Exception)
            {
                SetRecordIdPrivate(_recordId);
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_DUP_REC_ID, newRecordId));
            }
            _recordId = newRecordId;
        }

        private void SetRecordIdPrivate(string recordId)
        {
            // Null becomes an empty string before the attribute is written and this record is
            // rekeyed in the id collection.
            recordId = recordId ?? string.Empty;
            SetAttribute("id", recordId);

            if (RecordIdCollection != null)
            {
                RecordIdCollection.ChangeKey(this, recordId);
            }
        }

        private void SetAttributePrivate(string name, string value)
        {
            Attributes.SetAttribute(name, value);
        }

        /// <summary>
        /// Puts the fields with these hash codes first, in the order given; the other fields follow in their
        /// current order.
        /// </summary>
        internal void ReorderFields(List<string> hashCodes)
        {
            // OrderBy is stable, so fields whose hash is not listed (index int.MaxValue) keep
            // their relative order at the end. Example: hashCodes [C, A] on fields A, B, C, D
            // gives C, A, B, D. All field nodes are detached and appended back, then the index is
            // rebuilt to match.
            List<XmlNode> fieldNodes = _recordNode.SelectNodes(GlobalResources.XML_NODE_FLD_HDR).Cast<XmlNode>().ToList();
            List<XmlNode> ordered = fieldNodes.OrderBy(node =>
            {
                int index = hashCodes.IndexOf(node.Attributes?["hashcode"]?.Value);
                return index < 0 ? int.MaxValue : index;
            }).ToList();
            fieldNodes.ForEach(node => _recordNode.RemoveChild(node));
            ordered.ForEach(node => _recordNode.AppendChild(node));
            BuildFieldObjectModel();
        }

        /// <summary>
        /// Discards the index and recreates one field object per field node in document order;
        /// called after any direct XML rearrangement so lookups and enumeration match the node
        /// order.
        /// </summary>
        internal void BuildFieldObjectModel()
        {
            _fields.Clear();
            foreach (XmlNode node in _recordNode.SelectNodes(GlobalResources.XML_NODE_FLD_HDR))
            {
                _fields.Add(new TransformRecordField(_docHelper, this, node));
            }
        }

        private void PropagateRevision(RecordRevision revision)
        {
            // In standalone mode nothing is propagated; otherwise the single revision goes through
            // a RevisionPropagator created without a table adapter factory.
            if (!_tfmDef.StandaloneMode)
            {
                var revisionPropagator = new RevisionPropagator(null, _tfmDef);
                revisionPropagator.PropagateRevision(revision, false);
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Snapshot cursor: it copies the given list, so later changes to the record's fields are
        /// not seen.
        /// </summary>
        private class Enumerator : IEnumerable<TransformRecordField>, System.Collections.IEnumerable, IEnumerator<TransformRecordField>, System.Collections.IEnumerator, System.IDisposable
        {
            // Fields
            private const int CURSOR_START = -1;
            private List<TransformRecordField> _items;
            private int _position;

            // Methods
            public Enumerator(List<TransformRecordField> items)
            {
                this._items = new List<TransformRecordField>(items);
                this._position = -1;
            }

            public IEnumerator<TransformRecordField> GetEnumerator()
            {
                return this._items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            // Properties
            public TransformRecordField Current
            {
                get
                {
                    // Position -1 means MoveNext has not been called; a position at or past the
                    // count means it has run off the end.
                    if (this._position == -1)
                    {
                        throw new InvalidOperationException("Enumeration not started.");
                    }
                    if (this._position >= this._items.Count)
                    {
                        throw new InvalidOperationException("Enumeration already finished.");
                    }
                    return this._items[this._position];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            // Methods
            public bool MoveNext()
            {
                // Advances even past the end, so Current keeps throwing after the last item until
                // Reset.
                int num = _position + 1;
                _position = num;
                return num < this._items.Count;
            }

            public void Reset()
            {
                _position = -1;
            }

            public void Dispose()
            {
            }
        }
    }
}
