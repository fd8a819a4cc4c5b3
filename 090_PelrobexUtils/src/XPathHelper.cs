// ------------------------------------------------------------------------------------------------
// <summary>
//   Contains methods to help with read/writing/querying xml documents.
// </summary>
// ------------------------------------------------------------------------------------------------
namespace Pelrobex.Utils
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// A helper class for xml nodes.
    /// </summary>
    public class XPathHelper
    {
        #region Fields

        /// <summary>
        /// Field for the XPathHelper's document.
        /// </summary>
        private XPathDocument _document;

        /// <summary>
        /// Field for the XPathHelper's navigator.
        /// </summary>
        private XPathNavigator _navigator;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XPathHelper"/> class.
        /// </summary>
        /// <remarks>This constructor is used to generate the root node if starting from scratch.</remarks>
        public XPathHelper()
        {
            // The document starts empty, as an XML declaration is no XPath node. _navigator stays
            // null until SetNode is called.
            this.InitialiseDocument();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="XPathHelper"/> class from the given navigator.
        /// </summary>
        /// <param name="navigator">
        /// The navigator.
        /// </param>
        public XPathHelper(XPathNavigator navigator)
        {
            // Only the navigator is stored. _document stays null, so members that use it need
            // XPathDocument set first.
            this.SetNode(navigator);
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="XPathHelper"/> class from the given file path.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public XPathHelper(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(UtilsRsrc.XML_HELPER_CANNOT_LOAD_FILE, filePath));
            }

            // XPathDocument doesn't handle external references and DTDs very well
            // so we load the XPathDocument from a string instead.
            string xml = File.ReadAllText(filePath, System.Text.Encoding.UTF8);
            // DTDs are ignored and nothing external is resolved while building the document.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(xml), readerSettings))
            {
                // The reader is disposed right after the document is built, because XPathDocument
                // keeps its own copy of the data.
                _document = new XPathDocument(reader);
            }

            _navigator = _document.CreateNavigator();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the XML Path document.
        /// </summary>
        public XPathDocument XPathDocument
        { 
            get
            {
                return _document;
            }

            set
            {
                _document = value;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the current node for this helper instance.
        /// </summary>
        /// <param name="node">The node to set this helper instance to</param>
        public void SetNode(XPathNavigator node)
        {
            // Queries through GetNode(string) run from this navigator, while GetNodes(string)
            // always uses the document root.
            _navigator = node;
        }

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="savePath">
        /// The save path.
        /// </param>
        public void SaveDocument(string savePath)
        {
            // Default writer settings are used, so there is no indentation and the output is
            // UTF-8.
            XmlWriter xw = XmlWriter.Create(savePath);

            _document.CreateNavigator().WriteSubtree(xw);
            // Flush and Close write any buffered output to the file. This does not happen if
            // WriteSubtree throws.
            xw.Flush();
            xw.Close();
        }

        /// <summary>
        /// Retrieves an XPathNavigator which is found at the xPath.
        /// </summary>
        /// <param name="xPath">
        /// The x path to search for.
        /// </param>
        /// <returns>
        /// Returns the XPathNavigator found at the xpath or null if no navigator was found.
        /// </returns>
        public XPathNavigator GetNode(string xPath)
        {
            // Runs from the navigator given to SetNode, not from the document root.
            return _navigator.SelectSingleNode(xPath);
        }

        /// <summary>
        /// Gets the node relative to another node by an xpath.
        /// </summary>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <param name="navigator">
        /// The navigator to search in.
        /// </param>
        /// <returns>
        /// Returns the XPathNavigator found in the current node relative to itself or null if nothing was found.
        /// </returns>
        public static XPathNavigator GetNode(string relativePath, XPathNavigator navigator)
        {
            return navigator.SelectSingleNode(relativePath);
        }

        /// <summary>
        /// Retrieves nodes from the loaded XML document which are found at the specified path.
        /// </summary>
        /// <param name="xPath">
        /// The x path to search for.
        /// </param>
        /// <returns>
        /// Returns a list of XmlNodes found at the xPath or a zero count list.
        /// </returns>
        public XPathNodeIterator GetNodes(string xPath)
        {
            // Always evaluated from the document root, whatever navigator was set.
            return _document.CreateNavigator().Select(xPath);
        }

        /// <summary>
        /// Gets a node list from the provided navigator and the xpath provided.
        /// </summary>
        /// <param name="relativePath">
        /// The xpath.
        /// </param>
        /// <param name="navigator">
        /// The navigator representing the node you want to search from.
        /// </param>
        /// <returns>
        /// Returns the XPathNavigator found in the current node or null if nothing was found.
        /// </returns>
        public static XPathNodeIterator GetNodes(string relativePath, XPathNavigator navigator)
        {
             return navigator.Select(relativePath);
        }

        /// <summary>
        /// Inserts the XmlNode into the parent element.
        /// </summary>
        /// <param name="sourceNavigator">
        /// The source navigator.
        /// </param>
        /// <param name="destinationNavigator">
        /// The navigator of the node to insert the source node.
        /// </param>
        public static void InsertNode(XPathNavigator sourceNavigator, XPathNavigator destinationNavigator)
        {
            // A root source is replaced by its document element before insertion.
            if (sourceNavigator.NodeType == XPathNodeType.Root)
            {
                sourceNavigator = sourceNavigator.SelectSingleNode("/*");
            }

            // The source's content is appended as the last child of the destination.
            destinationNavigator.AppendChild(sourceNavigator);
        }

        /// <summary>
        /// Clones the navigator requested by outputting its XML and inserting it after the navigator's parent.
        /// </summary>
        /// <param name="cloneNavigator">
        /// The navigator to clone.
        /// </param>
        /// <returns>
        /// Always returns null.
        /// </returns>
        public static XPathNavigator CloneNavigator(XPathNavigator cloneNavigator)
        {
            // The node is copied through its serialised markup.
            StringReader sr = new StringReader(cloneNavigator.OuterXml);

            XmlReader xmlReader = XmlReader.Create(sr);

            // The copy is inserted after the parent of the given node, not after the node itself.
            cloneNavigator.SelectSingleNode("..").InsertAfter(xmlReader);

            // The inserted copy is not returned to the caller.
            return null;
        }

        /// <summary>
        /// Concatenates a xPathQuery in full to avoid problems with XPathNavigator.selectSingleNode(). Returns a
        /// concat() string literal whose evaluated value is identical to the unquoted value of the given
        /// <![CDATA[<value>]]> string, handling embedded quotes, if any, in a way that XPath's lack of escape sequences can deal with.
        /// It does not convert the input string to a predicate.
        /// </summary>
        /// <remarks><para> When the SelectSingleNode query contains single-quoted or double-quoted string
        /// literals you can pass the query through the Quote method to handle the way that quoting a literal
        /// in XPath is different to Unix or Windows.
        /// </para>
        /// <para>
        /// If the quoted string has apostrophes or quote marks in it, then the strings must be concatenated
        /// with the concat() function
        /// </para>
        /// <para>
        /// e.g. concat("a quote: ", '"', "and an apostrophe: ", "'")
        /// </para>
        /// <para>
        /// which at least gives a string that contains both characters from 2 concatenated strings of
        /// which one is double-delimited and the other single-.  Simple manipulation with apostrophes
        /// or quotes will generate invalid xpaths because of the impossibility of the string-literal
        /// escape mechanisms on any delimiter of a string.
        /// The concat() function is the equivalent to final string concatenation, the s &amp; s done in many
        /// programming languages e.g. VB.
        /// </para></remarks>
        /// <param name="xPathQuery">
        /// The x path query.
        /// </param>
        /// <param name="stringQuoteEnclosed">
        /// If you have inadvertently included the xpath quotes already the function will not
        /// mark it as a string and will concatenate it into a concat() parameter. Sending true for this parameter prevents this behaviour.
        /// </param>
        /// <returns>
        /// Returns a concatenated Xpath string or the unquoted value of the given string.
        /// </returns>
        public static string GenerateConcatForXPath(string xPathQuery, bool stringQuoteEnclosed)
        {
            string concatenatedXpath = string.Empty;
            string xPathValue = xPathQuery;
            char[] quote = { '\'', '"' };

            if (stringQuoteEnclosed)
            {
                if ((xPathValue.StartsWith("'", StringComparison.InvariantCulture) && xPathValue.EndsWith("'", StringComparison.InvariantCulture)) ||
                    (xPathValue.StartsWith("\"", StringComparison.InvariantCulture) && xPathValue.EndsWith("\"", StringComparison.InvariantCulture)))
                {
                    xPathValue = xPathValue.Substring(1, xPathValue.Length - 2);
                }
            }

            int position = xPathValue.IndexOfAny(quote);
            if (position == -1)
            {
                concatenatedXpath = "'" + xPathValue + "'";
            }
            else
            {
                concatenatedXpath = "concat(";
                while (position != -1)
                {
                    string currentSubstring = xPathValue.Substring(0, position);

                    concatenatedXpath = concatenatedXpath + "'" + currentSubstring + "', ";

                    if (xPathValue.Substring(position, 1) == "'")
                    {
                        concatenatedXpath += "\"'\", ";
                    }
                    else
                    {
                        concatenatedXpath += "'\"', ";
                    }

                    xPathValue = xPathValue.Substring(position + 1, (xPathValue.Length - position) - 1);

                    // now check the rest of the string.
                    position = xPathValue.IndexOfAny(quote);
                }

                concatenatedXpath = concatenatedXpath + "'" + xPathValue + "')";
            }

            return concatenatedXpath;
        }

        /// <summary>
        /// Creates an empty navigator.
        /// </summary>
        /// <param name="name">
        /// The name of the element.
        /// </param>
        /// <returns>
        /// Returns the XPathNavigator.
        /// </returns>
        public XPathNavigator GenerateNode(string name)
        {
            return this.GenerateNodeInternal(name, string.Empty);
        }

        /// <summary>
        /// Generates a new navigator with elementName and data passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file eg, for an XML element called <Username>Fred</Username>, the element name is 'Username).
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the element name eg, for an XML element called <Username>Fred</Username> the data would be 'Fred'.
        /// </param>
        /// <returns>
        /// An XPathNavigator, having called AppendChildElement on an XMLDocument.
        /// </returns>
        public XPathNavigator GenerateNode(string elementName, string data)
        {
            return this.GenerateNodeInternal(elementName, data);
        }

        /// <summary>
        /// Generates a new navigator with elementName and data passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file.
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the elementname.
        /// </param>
        /// <param name="nodeAttributes">
        /// The node attributes.
        /// </param>
        /// <returns>
        /// An XPathNavigator, having called AppendChildElement on an XMLDocument.
        /// </returns>
        public XPathNavigator GenerateNavigator(string elementName, string data, Attribute nodeAttributes)
        {
            // The helper's XPathDocument is read-only, so the element is the root of a new
            // XmlDocument. The caller inserts it where needed.
            XPathNavigator navigator = new XmlDocument().CreateNavigator();
            navigator.AppendChildElement(string.Empty, elementName, string.Empty, data);

            return navigator.SelectSingleNode(elementName);
        }

        /// <summary>
        /// A navigator from the node's name and data.
        /// </summary>
        /// <param name="elementName">
        /// The node's name.
        /// </param>
        /// <param name="data">
        /// The data within the node.
        /// </param>
        /// <returns>
        /// An XPath navigator representing a tag with data.
        /// </returns>
        private XPathNavigator GenerateNodeInternal(string elementName, string data)
        {
            // The helper's XPathDocument is read-only, so the element is the root of a new
            // XmlDocument, with an empty prefix and namespace. The caller inserts it where needed.
            XPathNavigator navigator = new XmlDocument().CreateNavigator();
            navigator.AppendChildElement(string.Empty, elementName, string.Empty, data);

            return navigator.SelectSingleNode(elementName);
        }

        /// <summary>
        /// Creates the initial xml document and adds it to xmlDocument.
        /// </summary>
        private void InitialiseDocument()
        {
            // XPathDocument doesn't handle external references and DTDs very well
            // so we load the XPathDocument from an XmlDocument instead.
            XmlDocument document = new XmlDocument();
            // The document is created only to produce declaration markup. It is then parsed into
            // the XPathDocument.
            var pi = document.CreateProcessingInstruction("xml", "version=\"1.0\"");
            document.AppendChild(pi);

            // The XPathDocument is read through a node reader, because its serialised text, a
            // declaration with no root element, does not parse. Later edits to the XmlDocument
            // would not reach it.
            this._document = new XPathDocument(new XmlNodeReader(document));
        }

        #endregion
    }
}
