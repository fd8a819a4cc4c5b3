/*
 * Reads and edits named options stored as child elements of one options XML node. Each option
 * keeps either a single value attribute or, when flagged as a list, a child values element holding
 * one element per item. The helper either starts from a newly generated options node or attaches
 * to an existing node that is, or directly contains, the options node. Every accessor finds
 * options through GetPropertyNode, which scans the direct option children by their name attribute,
 * and all edits change that node in place.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Xml;
using System.Collections.Generic;
namespace Pelrobex.Connectors
{
    class PropHelper
    {

        private readonly XmlHelper _docHelper;
        private readonly XmlNode _propertyNode;

        public PropHelper(XmlHelper helper)
        {
            _docHelper = helper;
            _propertyNode = _docHelper.GenerateNode(GlobalResources.XML_OPTIONS_NODE);

        }
        /// <summary>
        /// Accepts either the options node or a node whose direct child is the options node; a node
        /// that is neither fails the check before any field is set.
        /// </summary>
        public PropHelper(XmlNode propertyNode)
        {
            ExceptionExtensions.Check<ArgumentException>(HasPropertyNode(propertyNode), ConnectorsRsrc.PROPERTY_NO_OPTIONS_NODE);
            //Determine that we are being passed the property node, or connector node
            if (propertyNode.Name != GlobalResources.XML_OPTIONS_NODE)
            {
                //get teh property node from the tree
                propertyNode = propertyNode.SelectSingleNode("./" + GlobalResources.XML_OPTIONS_NODE);
            }
            _propertyNode = propertyNode;
            _docHelper = new XmlHelper(_propertyNode);
        }
        public static bool HasPropertyNode(XmlNode propertyNode)
        {
            //Determine that we are being passed the property node, or connector node
            if (propertyNode.Name != GlobalResources.XML_OPTIONS_NODE)
            {
                //get teh property node from the tree
                propertyNode = propertyNode.SelectSingleNode("./" + GlobalResources.XML_OPTIONS_NODE);
            }
            return propertyNode != null && propertyNode.Name == GlobalResources.XML_OPTIONS_NODE;

        }

        public List<String> PropertyNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (XmlNode node in _propertyNode.SelectNodes(GlobalResources.XML_OPTION_NODE))
                {
                    AttributeHelper attribs = new AttributeHelper(node);
                    names.Add(attribs.AttributeByName(GlobalResources.XML_OPTION_NAME_ATTR));
                }
                return names;
            }
        }
        /// <summary>
        /// Appends a new option without checking for an existing one of the same name, so
        /// SetProperty tests HasProperty first. A list option gets its list flag set to 1 and an
        /// empty values child.
        /// </summary>
        public void CreateProperty(string name, bool isList)
        {
            XmlNode optionsNode = _docHelper.GenerateNode(GlobalResources.XML_OPTION_NODE);
            AttributeHelper attribs = new AttributeHelper(optionsNode);
            attribs.SetAttribute(GlobalResources.XML_OPTION_NAME_ATTR, name);
            if (isList)
            {
                //flag the option as a list
                attribs.SetAttribute(GlobalResources.XML_OPTION_LIST_ATTR, Convert.ToInt32(true));
                XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUES), optionsNode);

            }
            XmlHelper.InsertNode(optionsNode, _propertyNode);
        }

        public void SetProperty(string name, string value, bool isList)
        {
            // When the option already exists, its stored form decides the branch and isList is
            // ignored. Example: for a missing option, SetProperty("a", "x", true) creates a list
            // holding x; a second call with y appends y rather than replacing x. A scalar option
            // instead has its value attribute overwritten.
            if (!HasProperty(name))
            {
                CreateProperty(name, isList);
            }
            XmlNode propertyNode = GetPropertyNode(name);
            if (IsPropertyList(name))
            {
                XmlNode valueListNode = propertyNode.SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);
                // A null value on a list adds no item, leaving a newly created list empty.
                if (value != null)
                {
                    XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUE_INNER, value), valueListNode);
                }

            }
            else
            {
                AttributeHelper attribs = new AttributeHelper(propertyNode);
                attribs.SetAttribute(GlobalResources.XML_OPTION_VALUE_ATTR, value);
            }

        }
        public void AddItemToListProperty(string name, string value)
        {
            XmlNode valueListNode = GetPropertyNode(name).SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);

            XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUE_INNER, value), valueListNode);
        }
        public void ClearPropertyList(string name)
        {
            XmlNode valueListNode = GetPropertyNode(name).SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);

            foreach (XmlNode node in valueListNode.SelectNodes(GlobalResources.XML_NODE_TRAN_VALUE_INNER))
            {
                valueListNode.RemoveChild(node);
            }
        }
        public XmlNode GetXmlNode()
        {
            return _propertyNode;
        }
        public string GetProperty(string name)
        {
            if (HasProperty(name))
            {
                XmlNode propertyNode = GetPropertyNode(name);
                return propertyNode.Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).InnerText;
            }
            // A missing option yields the empty string, not null.
            return string.Empty;
        }
        public T GetProperty<T>(string name)
        {
            string value = GetProperty(name);
            try
            {
                return Converter.ConvertTo<T>(value);
            }
            catch (Exception ex)
            {
                // The original conversion error is kept as the inner exception, and the message
                // carries the option name, the raw text and the target type name.
                throw new InvalidCastException(String.Format(ConnectorsRsrc.PROPERTY_CONVERSION_ERR, name, value, typeof(T).Name), ex);
            }
        }


        public List<string> GetPropertyList(string name)
        {
            List<string> items = new List<string>();
            // List items come back in document order; a scalar option is returned as a one-item
            // list holding its value.
            if (IsPropertyList(name))
            {
                foreach (XmlNode node in GetPropertyNode(name).SelectNodes(GlobalResources.XML_NODE_TRAN_VALUES + "/" + GlobalResources.XML_NODE_TRAN_VALUE_INNER))
                {
                    items.Add(node.InnerText);
                }
            }
            else
            {
                items.Add(GetProperty(name));
            }
            return items;
        }
        public bool IsPropertyList(string name)
        {
            AttributeHelper attribs = new AttributeHelper(GetPropertyNode(name));
            // The flag must be present and parse as an integer. Any non-zero number counts as a
            // list, so "1" is true and "0" is false, while non-numeric text makes Convert.ToInt32
            // throw.
            return attribs.HasAttribute(GlobalResources.XML_OPTION_LIST_ATTR) && Convert.ToBoolean(Convert.ToInt32(attribs.AttributeByName(GlobalResources.XML_OPTION_LIST_ATTR)));
        }
        public bool HasProperty(string name)
        {
            return GetPropertyNode(name) != null;
        }

        public void SetPropertyList(string name, List<string> valueList, bool overrideExisiting)
        {
            if (IsPropertyList(name))
            {
                XmlNode valueListNode = GetPropertyNode(name).SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);
                if (overrideExisiting)
                {
                    // RemoveAll clears every child and attribute of the values element, so the new
                    // items replace the old ones; without the flag they are appended after them.
                    valueListNode.RemoveAll();
                }
                foreach (object o in valueList)
                {
                    XmlNode itemNode = _docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUE_INNER, o.ToString());
                    valueListNode.AppendChild(itemNode);
                }
            }
            else
            {
                // Only list options accept a value list; a scalar option raises a plain Exception.
                throw new Exception(String.Format(ConnectorsRsrc.PROPERTY_LISTS_CANNOT_BE_SET, name));
            }
        }
        public void DeleteProperty(string name)
        {
            // Only the first option with the name is removed, and a missing name is ignored.
            XmlNode optionNode = GetPropertyNode(name);
            if (optionNode != null)
            {
                _propertyNode.RemoveChild(optionNode);
            }
        }
        /// <summary>
        /// If the property does not exist, or it does exist as a list then we do nothing. If it exists as a list, then we move the current values into a list.
        /// </summary>
        /// <param name="name"></param>
        public void ConvertPropertyToList(string name)
        {
            if (!HasProperty(name) || IsPropertyList(name))
                return;

            //delete the property we are converting, but keep and value;
            string value = GetProperty(name);

            DeleteProperty(name);
            // The value was read before the deletion, so the recreated list starts with it as its
            // single item; for example, a scalar a=x becomes a list holding x.
            CreateProperty(name, true);
            AddItemToListProperty(name, value);


        }
        private XmlNode GetPropertyNode(string name)
        {
            foreach (XmlNode node in _propertyNode.SelectNodes(GlobalResources.XML_OPTION_NODE))
            {
                XmlAttribute nameAttr = node.Attributes?[GlobalResources.XML_OPTION_NAME_ATTR];
                // A null name is compared as the empty string, options without a name attribute
                // are skipped, and the first match in document order wins.
                if (nameAttr != null && nameAttr.Value == (name ?? string.Empty))
                {
                    return node;
                }
            }
            return null;
        }
    }
}
