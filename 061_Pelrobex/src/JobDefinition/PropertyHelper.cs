using System;
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Reads and writes named options stored as option child nodes of a single options XML node;
    /// each option is either a single value or a list.
    /// </summary>
    public class PropertyHelper
    {
        #region Private Readonly Fields

        private readonly XmlHelper _docHelper;
        private readonly XmlNode _propertyNode;

        #endregion Private Readonly Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyHelper"/> class.
        /// </summary>
        /// <param name="helper">The helper object.</param>
        public PropertyHelper(XmlHelper helper)
        {
            _docHelper = helper;
            // A new options node is created for a fresh definition.
            var propertyNode = _docHelper.GenerateNode(GlobalResources.XML_OPTIONS_NODE);
            _propertyNode = propertyNode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyHelper"/> class.
        /// </summary>
        /// <param name="propertyNode">The node containing the properties.</param>
        /// <exception cref="ArgumentException">
        /// </exception>
        public PropertyHelper(XmlNode propertyNode)
        {
            // The node may be the options node itself or hold it as a direct child; the check
            // throws ArgumentException when neither is true.
            ExceptionExtensions.Check<ArgumentException>(HasPropertyNode(propertyNode), JobDefinitionRsrc.PROPERTY_NO_OPTIONS_NODE);

            if (propertyNode.Name != GlobalResources.XML_OPTIONS_NODE)
            {
                propertyNode = propertyNode.SelectSingleNode("./" + GlobalResources.XML_OPTIONS_NODE);
            }
            _propertyNode = propertyNode;
            _docHelper = new XmlHelper(_propertyNode);
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Determines whether the specified property node has at least one property.
        /// </summary>
        /// <param name="propertyNode">The property node.</param>
        /// <returns>Returns true if there is at least one property, otherwise false.</returns>
        public static bool HasPropertyNode(XmlNode propertyNode)
        {
            // Only a direct child named as the options node is looked for, not deeper descendants.
            if (propertyNode.Name != GlobalResources.XML_OPTIONS_NODE)
            {
                propertyNode = propertyNode.SelectSingleNode("./" + GlobalResources.XML_OPTIONS_NODE);
            }

            return propertyNode != null && propertyNode.Name == GlobalResources.XML_OPTIONS_NODE;
        }
        /// <summary>
        /// Creates the specified property.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="isList">Is list type of property?</param>
        public void CreateProperty(string name, bool isList)
        {
            XmlNode node = _docHelper.GenerateNode(GlobalResources.XML_OPTION_NODE);
            var hlpr = new AttributeHelper(node);

            hlpr.SetAttribute(GlobalResources.XML_OPTION_NAME_ATTR, name);

            if (isList)
            {
                // Add sub node values
                hlpr.SetAttribute(GlobalResources.XML_OPTION_LIST_ATTR, Convert.ToInt32(true));
                // A list option gets an empty values container at creation, and list items are
                // added to that container.
                XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUES), node);
            }
            XmlHelper.InsertNode(node, _propertyNode);
        }

        /// <summary>
        /// Sets the property with the specified name.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="value">The value.</param>
        /// <param name="isList">true if property is a list, otherwise false.</param>
        public void SetProperty(string name, string value, bool isList = false)
        {
            // isList only matters when the option is created; an existing option keeps its kind.
            if (!HasProperty(name))
            {
                CreateProperty(name, isList);
            }

            XmlNode node = GetPropertyNode(name);

            // For a list option the value is added as one more item, not set in place of the
            // others; a null value adds nothing.
            if (IsPropertyList(name))
            {
                XmlNode listNode = node.SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);
                if (value != null)
                {
                    XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUE_INNER, value), listNode);
                }
            }
            else
            {
                var hlpr = new AttributeHelper(node);
                hlpr.SetAttribute(GlobalResources.XML_OPTION_VALUE_ATTR, value);
            }
        }

        /// <summary>
        /// Adds the item to list property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddItemToListProperty(string name, string value)
        {
            XmlNode valuesNode = GetPropertyNode(name).SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);
            XmlHelper.InsertNode(_docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUE_INNER, value), valuesNode);
        }

        /// <summary>
        /// This throws if the option is missing or is not a list, because the values node is then
        /// null.
        /// </summary>
        public void ClearPropertyList(string name)
        {
            XmlNode valuesNode = GetPropertyNode(name).SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);
            foreach (XmlNode valueNode in valuesNode.SelectNodes(GlobalResources.XML_NODE_TRAN_VALUE_INNER))
            {
                valuesNode.RemoveChild(valueNode);
            }
        }

        /// <summary>
        /// Gets the XML node with the properties.
        /// </summary>
        /// <returns>The properties.xml node.</returns>
        public XmlNode GetXmlNode()
        {
            return _propertyNode;
        }

        /// <summary>
        /// Gets the property string with the specified name.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>The property value. Otherwise, an empty string.</returns>
        public string GetProperty(string name)
        {
            if (HasProperty(name))
            {
                // For a list option the value attribute is missing and this lookup fails;
                // GetPropertyList returns list values.
                return GetPropertyNode(name).Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).InnerText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the property with the specified name, converting it to type T.
        /// </summary>
        /// <typeparam name="T">The type to return the property as.</typeparam>
        /// <param name="name">The name.</param>
        /// <returns>The type.</returns>
        public T GetProperty<T>(string name)
        {
            // A missing option gives an empty string here, so the conversion may fail and be
            // rethrown as InvalidCastException naming the option, value and type.
            string value = GetProperty(name);
            try
            {
                return Converter.ConvertTo<T>(value);
            }
            catch (Exception e)
            {
                throw new InvalidCastException(string.Format(JobDefinitionRsrc.PROPERTY_CONVERSION_ERR, name, value, typeof (T).Name), e);
            }
        }

        /// <summary>
        /// Gets the property list of strings with the given name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>List of values.</returns>
        public List<string> GetPropertyList(string name)
        {
            var rtn = new List<string>();
            // A single-value option comes back as a one-item list.
            if (IsPropertyList(name))
            {
                foreach (XmlNode node in GetPropertyNode(name).SelectNodes(GlobalResources.XML_NODE_TRAN_VALUES + "/" + GlobalResources.XML_NODE_TRAN_VALUE_INNER))
                {
                    rtn.Add(node.InnerText);
                }
            }
            else
            {
                rtn.Add(GetProperty(name));
            }

            return rtn;
        }

        /// <summary>
        /// Obtain a list of the names contained within this property node.
        /// </summary>
        public List<string> PropertyNames
        {
            get
            {
                var list = new List<string>();
                foreach (XmlNode node in _propertyNode.SelectNodes( GlobalResources.XML_OPTION_NODE ) )
                {
                    var attributeHelper = new AttributeHelper( node );
                    list.Add(attributeHelper.AttributeByName(GlobalResources.XML_OPTION_NAME_ATTR));
                }
                return list;
            }
        }

        /// <summary>
        /// Determines whether the specified property with name is list.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified name is list; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPropertyList(string name)
        {
            // A missing option passes a null node to AttributeHelper here, so callers check
            // HasProperty first.
            AttributeHelper hlpr = new AttributeHelper(GetPropertyNode(name));
            // The list flag is stored as "1" or "0" and read as an integer and then as a bool.
            return hlpr.HasAttribute(GlobalResources.XML_OPTION_LIST_ATTR) && Convert.ToBoolean(Convert.ToInt32(hlpr.AttributeByName(GlobalResources.XML_OPTION_LIST_ATTR)));
        }

        /// <summary>
        /// Determines whether the property node has a property with the given name.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>True if the option exists, otherwise false.</returns>
        public bool HasProperty(string name)
        {
            return GetPropertyNode(name) != null;
        }

        /// <summary>
        /// Sets and replace the property with the specified name and sets the values.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="valueList">The value list.</param>
        /// <param name="overrideExisiting">if set to <c>true</c> clears existing values.</param>
        /// <exception cref="JobDefinitionException">Exception if the property is not a list property.</exception>
        public void SetPropertyList(string name, List<string> valueList, bool overrideExisiting)
        {
            if (IsPropertyList(name))
            {
                XmlNode listNode = GetPropertyNode(name).SelectSingleNode(GlobalResources.XML_NODE_TRAN_VALUES);

                // Without overriding, the new values are added after the existing ones.
                if (overrideExisiting)
                {
                    listNode.RemoveAll();
                }

                foreach (object val in valueList)
                {
                    XmlNode valueNode = _docHelper.GenerateNode(GlobalResources.XML_NODE_TRAN_VALUE_INNER, val.ToString());
                    listNode.AppendChild(valueNode);
                }
            }
            else
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.PROPERTY_LISTS_CANNOT_BE_SET, name));
            }
        }

        /// <summary>
        /// Deletes the property with the specified name.
        /// </summary>
        /// <param name="name">The property name.</param>
        public void DeleteProperty(string name)
        {
            XmlNode node = GetPropertyNode(name);
            if (node != null)
            {
                _propertyNode.RemoveChild(node);
            }
        }

        /// <summary>
        /// A missing option or one that is already a list is left unchanged.
        /// </summary>
        public void ConvertPropertyToList( string name )
        {
            if( !HasProperty( name ) || IsPropertyList( name ) )
            {
                return; // nothing to convert
            }

            // obtain value, and delete it
            var value = GetProperty( name );
            // The old node has to go before the list node is made, because CreateProperty always
            // adds another node with the same name.
            DeleteProperty( name );
            CreateProperty( name, true );
            AddItemToListProperty( name, value );
        }
        /// <summary>
        /// Gets the property node.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>The property node. Otherwise, null.</returns>
        private XmlNode GetPropertyNode(string name)
        {
            // The first option with a matching name wins; a node with no name attribute is
            // skipped.
            foreach (XmlNode node in _propertyNode.SelectNodes(GlobalResources.XML_OPTION_NODE))
            {
                XmlAttribute nameAttribute = node.Attributes?[GlobalResources.XML_OPTION_NAME_ATTR];
                if (nameAttribute != null && nameAttribute.Value == name)
                {
                    return node;
                }
            }
            return null;
        }
        #endregion Methods
    }
}
