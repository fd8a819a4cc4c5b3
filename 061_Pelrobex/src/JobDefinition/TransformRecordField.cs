/*
 * Wraps one XML field node and keeps its name, hash code and type both as attributes on the node
 * and as member copies. Renaming or re-hashing first checks the owning record definition for a
 * clash (unless duplicate checks are off), then writes the node attribute, then tells the keyed
 * collection through the callback so its key follows, and only then updates the member. Other
 * attribute reads go through a per-field cache that is filled lazily from the node. SetAttribute
 * sends the name and hashcode attributes through the validating property setters.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;

namespace Pelrobex.JobDefinition
{
    public class TransformRecordField 
    {
        private readonly XmlHelper _docHelper;
        private readonly XmlNode _fieldNode;
        /// <summary>
        /// Owning record definition; its FieldIds and FieldHashCodes lists are what the Name and
        /// HashCode setters test for clashes.
        /// </summary>
        private readonly TransformRecordDefinition _recDef;
        private AttributeHelper _fieldAttribs;
        private string _fieldName;

        //this doesn't get serialized it's simply a convenient place to put it since we are already interfacing with xmlnode which is unmanaged
        private string _hashCode;
        /// <summary>
        /// Held as the enum and written to the node as its integer string; until it is assigned,
        /// Create writes the enum's default value.
        /// </summary>
        private IntManFieldTypeEnum _fieldType;
        /// <summary>
        /// Attribute name to last known string value, where null means absent. Only this class's
        /// methods add, refresh or drop entries.
        /// </summary>
        private readonly Dictionary<string, string> _attributeCache = new Dictionary<string, string>();
        /// <summary>
        /// The sequential mode of TransformRecordFields turns this off so that names and hash codes
        /// may repeat.
        /// </summary>
        private bool _enableDuplicateChecks = true;

        /// <summary>
        /// Constructor for a new field definition
        /// </summary>
        internal TransformRecordField(XmlHelper docHelper, TransformRecordDefinition recDef, string fieldName, string hashCode)
        {
            _docHelper = docHelper;
            _recDef = recDef;
            // Create sets _fieldName and _hashCode directly, so construction runs no duplicate
            // check and no ChangeKey. InitAttribs must come after it because it wraps the node
            // Create returns.
            _fieldNode = Create(fieldName, hashCode);
            InitAttribs();
            EnableDuplicateChecks = true; //when this is created by the user we need to do checks 
        }

        /// <summary>
        /// Constructor for a field definition mapped from an existing XmlNode
        /// </summary>
        internal TransformRecordField(XmlHelper docHelper, TransformRecordDefinition recDef, XmlNode field)
        {
            _docHelper = docHelper;
            _recDef = recDef;
            _fieldNode = field;
            // Must run before the reads below, which go through _fieldAttribs and also seed the
            // attribute cache.
            InitAttribs();

            _fieldName = AttributeByName(GlobalResources.XML_ATTR_FLD_NAME);
            _hashCode = AttributeByName("hashcode");
            // A missing type attribute gives null, which Convert.ToInt32 turns into 0; a
            // non-numeric value throws FormatException.
            _fieldType = (IntManFieldTypeEnum)Convert.ToInt32(AttributeByName(GlobalResources.XML_ATTR_FLD_TYPE));
            EnableDuplicateChecks = true;
        }

        public string HashCode
        {
            get
            {
                return _hashCode;
            }

            internal set
            {
                // The no-change test comes first, so setting the current value is accepted even
                // when duplicate checks would reject it.
                if (_hashCode == value)
                {
                    return; //No change
                }
                else if (string.IsNullOrEmpty(value))
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.TFM_FLD_DEF_EMPTY_HASH, _fieldName));
                }
                else if (EnableDuplicateChecks && _recDef.FieldHashCodes().Contains(value))
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.TFM_FLD_DEF_FLD_HASH_ALREADY_EXISTS, _fieldName));
                }
                else
                {
                    // _hashCode is assigned only after ChangeKey, so the field still reports its
                    // old hash code during that call. A null HashCollection skips rekeying.
                    _fieldAttribs.SetAttribute("hashcode", value);
                    HashCollection?.ChangeKey(this, value);
                    _hashCode = value;
                    // Drops the cached entry so the next AttributeByName rereads the new value
                    // from the node.
                    _attributeCache.Remove("hashcode");
                }
            }
        }

        public string Name
        {
            get
            {
                return _fieldName;
            }

            set
            {
                if (value == _fieldName)
                {
                    return; //No change
                }
                else if (string.IsNullOrEmpty(value))
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.TFM_FLD_DEF_EMPTY_NAME, _fieldName));
                }
                else if (EnableDuplicateChecks && _recDef.FieldIds().Contains(value))
                {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_DUP_FLD_NAME, value));
                }
                else
                {
                    _fieldAttribs.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, value);
                    // As with HashCode, _fieldName is still the old name while the collection
                    // rekeys.
                    NameCollection?.ChangeKey(this, value);
                    _fieldName = value;
                    _attributeCache.Remove(GlobalResources.XML_ATTR_FLD_NAME);
                }
            }
        }

        public IntManFieldTypeEnum Type
        {
            get
            {
                return _fieldType;
            }

            set
            {
                // Type goes through SetAttribute so the attribute cache sees the new numeric
                // value. Name and HashCode skip this path and refresh the cache in their own setters.
                SetAttribute(GlobalResources.XML_ATTR_FLD_TYPE, Convert.ToInt32(value).ToString());
                _fieldType = value;
            }
        }
        /// <summary>
        /// Read by both key setters. TransformRecordFields turns it off in sequential mode and back
        /// on when it rebuilds its keyed indices.
        /// </summary>
        internal bool EnableDuplicateChecks { get => _enableDuplicateChecks; set => _enableDuplicateChecks = value; }

        public AttributeHelper Attributes
        {
            get
            {
                return _fieldAttribs;
            }

            set
            {
                _fieldAttribs.CopyAttributesOntoNode(_fieldNode);
            }
        }

        public TransformRecordDefinition RecordDefinition { get { return _recDef; } }

        /// <summary>
        /// TransformRecordFields resets this to null when it switches index mode; while it is null,
        /// a rename changes no collection key.
        /// </summary>
        public IKeyedCollectionCallback<string, TransformRecordField> NameCollection
        {
            get;
            set;
        }

        public IKeyedCollectionCallback<string, TransformRecordField> HashCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Absent attributes are cached as null, so repeated checks for a missing attribute don't
        /// read the node again.
        /// </summary>
        public bool HasAttribute(string attributeName)
        {
            if (_attributeCache.TryGetValue(attributeName, out string attrVal))
            {
                return attrVal != null;
            }

            attrVal = _fieldAttribs.AttributeByName(attributeName);
            _attributeCache.Add(attributeName, attrVal);
            return attrVal != null;
        }

        /// <summary>
        /// Name and hashcode go through the validating setters. For example,
        /// SetAttribute("hashcode", 42) becomes the string "42" and is duplicate-checked. A
        /// non-string name becomes null through the as cast, which the Name setter rejects unless
        /// the current name is also null.
        /// </summary>
        public void SetAttribute(string attribName, object attribValue)
        {
            if (attribName == "hashcode")
            {
                HashCode = Convert.ToString(attribValue);
            }
            else if (attribName == GlobalResources.XML_ATTR_FLD_NAME)
            {
                Name = attribValue as string;
            }
            else
            {
                _fieldAttribs.SetAttribute(attribName, attribValue);

                // A null value is cached as null, so HasAttribute reports the attribute as absent
                // afterwards.
                string attrVal = null;

                if (attribValue != null)
                {
                    attrVal = attribValue.ToString();
                }

                if (_attributeCache.ContainsKey(attribName))
                {
                    _attributeCache[attribName] = attrVal;
                }
                else
                {
                    _attributeCache.Add(attribName, attrVal);
                }
            }
        }

        /// <summary>
        /// On the first read the value comes from the node and is cached, null included; later
        /// reads return the cached value.
        /// </summary>
        public string AttributeByName(string attributeName)
        {
            if (_attributeCache.TryGetValue(attributeName, out string attrVal))
            {
                return attrVal;
            }
            attrVal = _fieldAttribs.AttributeByName(attributeName);
            _attributeCache.Add(attributeName, attrVal);
            return attrVal;
        }

        public void DeleteAttribute(string attributeName)
        {
            _fieldAttribs.RemoveItem(attributeName);
            _attributeCache.Remove(attributeName);
        }

        /// <summary>
        /// Only the name and type attributes are kept. The hashcode attribute is removed from the
        /// node too, while HashCode still returns the member value.
        /// </summary>
        public void RemoveCustomAttributes()
        {
            foreach (var attrName in _fieldAttribs)
            {
                if (attrName != GlobalResources.XML_ATTR_FLD_NAME && attrName != GlobalResources.XML_ATTR_FLD_TYPE)
                {
                    Attributes.RemoveItem(attrName);
                    _attributeCache.Remove(attrName);
                }
            }
        }

        /// <summary>
        /// Returns the node this field wraps, so changes to it act on this field's node.
        /// </summary>
        public XmlNode GetXmlNode()
        {
            return _fieldNode;
        }

        /// <summary>
        /// Since every transform record is managed manually (no dynamic assembly serialisation) 
        /// we can essentially fudge this method since it's not really used.
        /// </summary>
        private XmlNode Create(string name, string hashCode)
        {
            // New fields start with the type attribute holding the default numeric type, so
            // re-reading such a node through the XmlNode constructor parses the type.
            var fieldNode = _docHelper.GenerateNode(GlobalResources.XML_NODE_FLD_HDR);
            // The attributes are written straight onto the new node, skipping the property
            // setters, their checks and the cache.
            var fieldAttr = new AttributeHelper(fieldNode);
            fieldAttr.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, name);
            fieldAttr.SetAttribute(GlobalResources.XML_ATTR_FLD_TYPE, Convert.ToInt32(_fieldType).ToString());
            fieldAttr.SetAttribute("hashcode", hashCode);
            _fieldName = name;
            _hashCode = hashCode;
            return fieldNode;
        }

        private void InitAttribs()
        {
            _fieldAttribs = new AttributeHelper(_fieldNode);
        }
    }
}
