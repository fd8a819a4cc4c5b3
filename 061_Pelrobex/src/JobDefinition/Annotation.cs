using System;
using System.Xml;

using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// A diagram note stored as an XML node. Its hash-code attribute links it to a package element,
    /// and its layout is kept in properties.
    /// </summary>
    public class Annotation
    {
        #region Constants
        internal const string CONTENT_PROP = "content";
        internal const string X_PROP = "x";
        internal const string Y_PROP = "y";
        internal const string HEIGHT_PROP = "h";
        internal const string WIDTH_PROP = "w";

        internal const string CONTENT_X_PROP = "contentx";
        internal const string CONTENT_Y_PROP = "contenty";
        internal const string CONTENT_HEIGHT_PROP = "contenth";
        internal const string CONTENT_WIDTH_PROP = "contentw";

        internal const string COLOUR_PROP = "colour";
        #endregion

        #region Internal members
        private readonly XmlNode _node;
        private readonly PropertyHelper _properties;
        #endregion

        #region Internal construction only
        /// <summary>
        /// Wraps an existing annotation node without changing it.
        /// </summary>
        internal Annotation(XmlNode node)
        {
            _node = node;

            _properties = new PropertyHelper(node);
        }

        /// <summary>
        /// Builds a new annotation in an empty node. Throws ArgumentException when hashCode is null
        /// or empty.
        /// </summary>
        internal Annotation(XmlNode node, string hashCode)
        {
            ExceptionExtensions.Check<System.ArgumentException>(!string.IsNullOrEmpty(hashCode), JobDefinitionRsrc.ANNOTATON_NULL_HASHCODE);
            _node = node;
            _properties = new PropertyHelper(new XmlHelper(node));
            // Order matters the Property helper is inserted first
            XmlHelper.InsertNode(_properties.GetXmlNode(), node);

            // The hash code goes on the node itself, not into the properties, which is where
            // Annotations looks it up.
            new AttributeHelper(_node).SetAttribute("hashcode", hashCode);

            // Every property is written explicitly so that later reads find a value.
            Content = string.Empty;
            X = 0;
            Y = 0;
            Height = 0;
            Width = 0;
            OffsetX = 0;
            OffsetY = 0;
            ContentWidth = 0;
            ContentHeight = 0;
            Colour = string.Empty;
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// hash code to link this to its package element hash code
        /// </summary>
        public string HashCode
        {
            get { return (new AttributeHelper(_node).AttributeByName("hashcode")); }
        }

        public string Content
        {
            get { return _properties.GetProperty(CONTENT_PROP); }
            set { _properties.SetProperty(CONTENT_PROP, value, false); }
        }

        /// <summary>
        /// X location relative to the parent
        /// </summary>
        public int X
        {
            get { return _properties.GetProperty<int>(X_PROP); }
            set { _properties.SetProperty(X_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// Y location relative to the parent
        /// </summary>
        public int Y
        {
            get { return _properties.GetProperty<int>(Y_PROP); }
            set { _properties.SetProperty(Y_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// Height of this annotation box
        /// </summary>
        public int Height
        {
            get { return _properties.GetProperty<int>(HEIGHT_PROP); }
            set { _properties.SetProperty(HEIGHT_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// Width of this annotation box
        /// </summary>
        public int Width
        {
            get { return _properties.GetProperty<int>(WIDTH_PROP); }
            set { _properties.SetProperty(WIDTH_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// X offset of the text within this annotation box
        /// </summary>
        public decimal OffsetX
        {
            // Decimals are written with the current culture's ToString, so reading the value under
            // a different culture may parse it differently.
            get { return _properties.GetProperty<decimal>(CONTENT_X_PROP); }
            set { _properties.SetProperty(CONTENT_X_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// Y offset of the text within this annotation box
        /// </summary>
        public decimal OffsetY
        {
            get { return _properties.GetProperty<decimal>(CONTENT_Y_PROP); }
            set { _properties.SetProperty(CONTENT_Y_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// Height of the content within the content
        /// </summary>
        public int ContentHeight
        {
            get { return _properties.GetProperty<int>(CONTENT_HEIGHT_PROP); }
            set { _properties.SetProperty(CONTENT_HEIGHT_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// Width of the content within the content
        /// </summary>
        public int ContentWidth
        {
            get { return _properties.GetProperty<int>(CONTENT_WIDTH_PROP); }
            set { _properties.SetProperty(CONTENT_WIDTH_PROP, value.ToString(), false); }
        }

        /// <summary>
        /// This annotation's colour
        /// </summary>
        public string Colour
        {
            get { return _properties.GetProperty(COLOUR_PROP); }
            set { _properties.SetProperty(COLOUR_PROP, value, false); }
        }
        #endregion
    }
}
