// ------------------------------------------------------------------------------------------------
// <summary>
//   Contains methods to help with read/writing/querying xml documents.
// </summary>
// ------------------------------------------------------------------------------------------------
namespace Pelrobex.Utils
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using Pelrobex.Utils.Model;
    using Pelrobex.Utils.Reflection;

    /// <summary>
    /// A helper class for xml nodes.
    /// </summary>
    public class XmlHelper
    {
        #region Fields

        /// <summary>
        /// The reader settings used to load documents without validation, resolving or DTD processing.
        /// </summary>
        private readonly static XmlReaderSettings _xmlReaderSettings = new XmlReaderSettings
        {
            ValidationType = ValidationType.None,
            XmlResolver = null,
            DtdProcessing = DtdProcessing.Ignore
        };

        /// <summary>
        /// The private field used for the Encoding property.
        /// </summary>
        private Encoding _encoding = Encoding.UTF8;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlHelper"/> class.
        /// </summary>
        /// <remarks>This constructor is used to generate the root node if starting from scratch.</remarks>
        public XmlHelper()
        {
            // No encoding is given, so the declaration is written as version="1.0" only.
            this.XmlDocument = CreateXmlDocument();
            // The declaration is added at once so a document built from scratch always starts with
            // a processing instruction before any element.
            this.InitialiseDocument(this.XmlDocument, string.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlHelper"/> class.
        /// </summary>
        /// <param name="encodingMethod">
        /// The encodingMethod.
        /// </param>
        public XmlHelper(Encoding encodingMethod)
        {
            // Kept so SaveDocument writes with the same encoding that is named in the declaration.
            _encoding = encodingMethod;
            this.XmlDocument = CreateXmlDocument();
            // WebName is the encoding's standard name, so the declaration reads, for example,
            // encoding="utf-8".
            this.InitialiseDocument(this.XmlDocument, encodingMethod.WebName);
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="XmlHelper"/> class from the given node.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        public XmlHelper(XmlNode node)
        {
            // No new document is created here; the helper adopts the document that owns the node.
            this.SetNode(node);
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="XmlHelper"/> class from the given file path.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        public XmlHelper(string filePath)
        {
            // The check happens first so a missing path raises a FileNotFoundException carrying
            // the resource message rather than one from the FileStream.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(UtilsRsrc.XML_HELPER_CANNOT_LOAD_FILE, filePath));
            }

            this.XmlDocument = CreateXmlDocument();
            // The file is read through the shared reader settings, so DTDs are ignored and no
            // external resource is resolved while loading.
            using (var input = new FileStream(filePath, FileMode.Open,  FileAccess.Read))
            {
                using (var reader = XmlReader.Create(input, _xmlReaderSettings))
                {
                    this.XmlDocument.Load(reader);
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the namespace manager which manages all namespaces.  This can be null if global { and Xmlns="urn:thing
        /// instead of Xmlns:th="urn:thing global elements are used }.
        /// </summary>
        public XmlNamespaceManager NamespaceManager { get; set; }

        /// <summary>
        /// Gets or sets the xml document being stored
        /// </summary>
        public XmlDocument XmlDocument { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Loads string XML into document whilst respecting the Preserve whitespace setting.
        /// </summary>
        /// <param name="xml">The XML to process</param>
        /// <param name="preserveWhitespace">Whether whitespace should be preserve. When false whitespace between elements is stripped.</param>
        /// <returns>An XmlHelper object representing the created XML.</returns>
        public static XmlHelper LoadXml(string xml, bool preserveWhitespace)
        {
            // Parsing goes through an XmlReader with the shared settings rather than
            // XmlDocument.LoadXml, so external entities and DTDs are never processed.
            using (var input = new StringReader(xml))
            {
                using (var reader = XmlReader.Create(input, _xmlReaderSettings))
                {
                    // The helper's constructor has already added an XML declaration. Load replaces
                    // the whole content, so only the parsed text survives.
                    var element = new XmlHelper();
                    // This must be set before Load, because whitespace is kept or dropped while
                    // the document is being parsed.
                    element.XmlDocument.PreserveWhitespace = preserveWhitespace;
                    element.XmlDocument.Load(reader);
                    return element;
                }
            }
        }

        /// <summary>
        /// Sets the current node for this helper instance.
        /// This resets the internal XmlDocument to the one containing the node.
        /// </summary>
        /// <param name="node">The node to set this helper instance to</param>
        public void SetNode(XmlNode node)
        {
            // A document has no OwnerDocument, so it is taken as it is. Any other node is replaced
            // by the document that owns it. A null node throws here.
            if (node is XmlDocument)
            {
                this.XmlDocument = (XmlDocument)node;
            }
            else
            {
                this.XmlDocument = node.OwnerDocument;
            }
        }

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="savePath">
        /// The save path.
        /// </param>
        public void SaveDocument(string savePath)
        {
            // Indent adds line breaks and indentation, so the saved file can differ in whitespace
            // from the loaded one.
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;
            // This follows the constructor's encoding, or UTF-8 when none was given.
            xmlWriterSettings.Encoding = _encoding;
            using (XmlWriter xw = XmlWriter.Create(savePath, xmlWriterSettings))
            {
                this.XmlDocument.WriteTo(xw);
            }
        }

        /// <summary>
        /// Retrieves an XmlNode which is found at the xPath.
        /// </summary>
        /// <param name="xPath">
        /// The x path to search for.
        /// </param>
        /// <returns>
        /// Returns the XmlNode found at the xpath or null if no node was found.
        /// </returns>
        public XmlNode GetNode(string xPath)
        {
            // Uses the helper's NamespaceManager when one is set. Otherwise prefixes in the path
            // cannot be resolved.
            return GetNodePrivate(xPath, this.XmlDocument, this.NamespaceManager);
        }

        /// <summary>
        /// Gets the node relative to another node from an xpath.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <returns>
        /// Returns the XmlNode found in the current node relative to itsself or null if no node was found.
        /// </returns>
        public XmlNode GetNode(XmlNode node, string relativePath)
        {
            return GetNodePrivate(relativePath, node, this.NamespaceManager);
        }

        /// <summary>
        /// Retrieves a node from an XmlNode at the given path, without prepending the / as this is static.
        /// </summary>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <param name="node">
        /// The node to search from.
        /// </param>
        /// <returns>
        /// Returns one xmlnode or null.
        /// </returns>
        public static XmlNode GetNode(string relativePath, XmlNode node)
        {
            // No namespace manager is used, so the path must not use namespace prefixes.
            return GetNodePrivate(relativePath, node, null);
        }
        
        /// <summary>
        /// Retrieves a node from an XmlNode at the given path, without prepending the / as this is static. Allows for a custom XmlNamespaceManager as well.
        /// </summary>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <param name="node">
        /// The node to search from.
        /// </param>
        /// <param name="namespaceManager">
        /// The namespace manager with which any namespace prefixes used in the relative path follow.
        /// </param>
        /// <returns>
        /// Returns one xmlnode or null.
        /// </returns>
        public static XmlNode GetNode(string relativePath, XmlNode node, XmlNamespaceManager namespaceManager)
        {
            return GetNodePrivate(relativePath, node, namespaceManager);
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
        public XmlNodeList GetNodes(string xPath)
        {
            return GetNodeListPrivate(xPath, this.XmlDocument, this.NamespaceManager);
        }

        /// <summary>
        /// Retrieves nodes relative to the passed node from an xpath.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="relativePath">
        /// The x path to search for.
        /// </param>
        /// <returns>
        /// Returns a list of XmlNodes found at the xPath or a zero count list.
        /// </returns>
        public XmlNodeList GetNodes(XmlNode node, string relativePath)
        {

            return GetNodeListPrivate(relativePath, node, this.NamespaceManager);
        }

        /// <summary>
        /// Gets a list of nodes relative to the specified node, without prepending the / as this is static.
        /// </summary>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <param name="node">
        /// The node to search from.
        /// </param>
        /// <returns>
        /// Returns a list of XmlNodes.
        /// </returns>
        public static XmlNodeList GetNodes(string relativePath, XmlNode node)
        {
            return GetNodeListPrivate(relativePath, node, null);
        }

        /// <summary>
        /// Gets a list of nodes relative to the specified node, without prepending the / as this is static. Allows for a custom XmlNamespaceManager as well.
        /// </summary>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <param name="node">
        /// The node to search from.
        /// </param>
        /// <param name="namespaceManager">
        /// The namespace manager with which any namespace prefixes used in the relative path follow.
        /// </param>
        /// <returns>
        /// Returns one xmlnode or null.
        /// </returns>
        public static XmlNodeList GetNodes(string relativePath, XmlNode node, XmlNamespaceManager namespaceManager)
        {
            return GetNodeListPrivate(relativePath, node, namespaceManager);
        }

        /// <summary>
        /// Returns the node value to set at a node.  This method will combine multiple text nodes so the users has the actual text they expect to see at an element.  If
        /// this was not handled, the method would return a concatenation of all text nodes found to be children.  If a CData section is found, the CData section's value
        /// is then simply returned.
        /// </summary>
        /// <param name="node">The parent node to retrieve the value from.</param>
        /// <returns>A string containing the values of all sub-nodes passed.</returns>
        public static string GetNodeValue(XmlNode node)
        {
            // Only the first child is looked at. Text that is not the first child is not found.
            XmlNode textNode = GetTextNode(node);

            if (textNode == null)
            {
                // If no text node exists, check whether a CData node exists, so the value is returned from any potential CData sections
                foreach (XmlNode elementNode in node.ChildNodes)
                {
                    if (elementNode.NodeType == XmlNodeType.CDATA)
                    {
                        return elementNode.Value;
                    }
                }

                // An element with no leading text and no CDATA yields an empty string, never null.
                return string.Empty;
            }
            else
            {
                string firstValue = textNode.Value;
                // Adjacent Text and Whitespace siblings are joined. For example, children "ab", "
                // ", "c" give "ab c", and joining stops at the first sibling of any other type.
                if (IsTextNode(textNode.NextSibling)) // if has sub text children
                {
                    var builder = new StringBuilder();
                    builder.Append(firstValue);
                    do
                    {
                        textNode = textNode.NextSibling;
                        builder.Append(textNode.Value);

                    }
                    while (IsTextNode(textNode.NextSibling));

                    return builder.ToString();
                }

                return firstValue;
            }
        }

        /// <summary>
        /// Inserts the XmlNode into the parent element.
        /// </summary>
        /// <param name="sourceNode">
        /// The source Node.
        /// </param>
        /// <param name="destinationNode">
        /// The node to insert the source node.
        /// </param>
        public static void InsertNode(XmlNode sourceNode, XmlNode destinationNode)
        {
            // When the source is a whole document, it is swapped for a copy of its root element,
            // taken into the destination's document, before insertion.
            if (sourceNode.NodeType == XmlNodeType.Document)
            {
                XmlDocument destinationDocument = destinationNode as XmlDocument ?? destinationNode.OwnerDocument;
                sourceNode = destinationDocument.ImportNode(((XmlDocument)sourceNode).DocumentElement, true);
            }

            // Inserting after LastChild appends the source as the final child. If the destination
            // is empty, LastChild is null and InsertAfter places it first.
            destinationNode.InsertAfter(sourceNode, destinationNode.LastChild);
        }

        /// <summary>
        /// Inserts the Xml node after the given child node.
        /// </summary>
        /// <param name="sourceNode">
        /// The source node.
        /// </param>
        /// <param name="destinationNode">
        /// The destination parent node.
        /// </param>
        /// <param name="child">
        /// The child node.
        /// </param>
        public static void InsertAfter(XmlNode sourceNode, XmlNode destinationNode, XmlNode child)
        {
            destinationNode.InsertAfter(sourceNode, child);
        }

        /// <summary>
        /// Inserts the XmlNode into the destination node, replacing it with the first element.
        /// </summary>
        /// <param name="sourceNode">
        /// The source node.
        /// </param>
        /// <param name="destinationNode">
        /// The destination node.
        /// </param>
        public static void InsertAsFirst(XmlNode sourceNode, XmlNode destinationNode)
        {
            // If the destination has no children, FirstChild is null and the source is simply
            // added.
            destinationNode.InsertBefore(sourceNode, destinationNode.FirstChild);
        }

        /// <summary>
        /// Takes an xmlnode and creates an exact copy of it, including attributes and all child nodes.
        /// </summary>
        /// <param name="nodeToClone">
        /// The node to clone.
        /// </param>
        /// <returns>
        /// The cloned node.
        /// </returns>
        public static XmlNode CloneNode(XmlNode nodeToClone)
        {
            // A deep clone copies attributes and all descendants. The clone belongs to the same
            // document but has no parent until it is inserted.
            return nodeToClone.CloneNode(true);
        }

        /// <summary>
        /// Sets the data on node passed.  Sets the value on the node, whilst appending text elements correcsponding to the value if the node already has 
        /// existing child text nodes.  If CData is true, CData is not binned off, instead CData values are set to the string value of the parameter passed.
        /// </summary>
        /// <param name="node">The node to set the data on.</param>
        /// <param name="data">The value to set.</param>
        /// <param name="useCData">true if CData should be used in insert.</param>
        public static void SetValueToNode(XmlNode node, object data, bool useCData)
        {
            // A null value leaves the node untouched rather than clearing it.
            if (data == null)
            {
                return;
            }

            XmlNode textElement = GetTextNode(node);

            // Handles the CData if it exists
            if (useCData)
            {
                // In CDATA mode the leading text is emptied, not removed, so the value lives only
                // in the CDATA section.
                if (textElement != null)
                {
                    textElement.Value = string.Empty;
                }

                // Only the first CDATA child is overwritten. Later ones keep their old values.
                foreach (XmlNode cDataNode in node.ChildNodes)
                {
                    if (cDataNode.NodeType == XmlNodeType.CDATA)
                    {
                        cDataNode.Value = data.ToString();
                        return;
                    }
                }

                // With no existing CDATA child, a new section is appended after any other
                // children.
                node.AppendChild(node.OwnerDocument.CreateCDataSection(data.ToString()));
                return;
            }

            if (textElement == null)
            {
                // The new text goes in front of the existing children. Setting InnerText here
                // would replace child elements.
                if (node.HasChildNodes)
                {
                    InsertAsFirst(node.OwnerDocument.CreateTextNode(data.ToString()), node);
                }
                else
                {
                    // InnerText is only used on an empty node, where it just creates one text
                    // child.
                    node.InnerText = data.ToString();
                }
            }
            else
            {
                // Only the first text node changes. Adjacent text siblings keep their values, so
                // GetNodeValue would still join them.
                textElement.Value = data.ToString();
            }
        }

        /// <summary>
        /// Gets a text node from the passed node only if it is a text node.  It does not find the first element text node which may be a subchild of this node.
        /// </summary>
        /// <param name="node">The node parent node we are checking in </param>
        /// <returns> a text node else null</returns>
        private static XmlNode GetTextNode(XmlNode node)
        {
            XmlNode textNode = node.FirstChild;
            if (IsTextNode(textNode))
            {
                return textNode;
            }

            return null;
        }

        /// <summary>
        /// Determines whether the xml node passed is a text node.
        /// </summary>
        /// <param name="textNode">The xmlNode you want to check.</param>
        /// <returns>A boolean indicating whether the xml node is a text node or not</returns>
        private static bool IsTextNode(XmlNode textNode)
        {
            // Whitespace nodes count as text, so a leading whitespace-only node is treated as the
            // node's value.
            return textNode != null && (textNode.NodeType == XmlNodeType.Text || textNode.NodeType == XmlNodeType.Whitespace);
        }

        /// <summary>
        /// Creates an empty node.
        /// </summary>
        /// <param name="name">
        /// The name of the node.
        /// </param>
        /// <returns>
        /// Returns the XmlNode.
        /// </returns>
        public XmlNode GenerateNode(string name)
        {
            return GenerateNodePrivate(name, string.Empty, string.Empty);
        }

        /// <summary>
        /// Generates a new Xml node with elementName and data passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file eg, for an XML element called <Username>Fred</Username>, the element name is 'Username).
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the element name eg, for an XML element called <Username>Fred</Username> the data would be 'Fred'.
        /// </param>
        /// <returns>
        /// An XmlNode, having called XmlDocument.CreateNode("element", elementName, "").
        /// </returns>
        public XmlNode GenerateNode(string elementName, string data)
        {
            return GenerateNodePrivate(elementName, data, string.Empty);
        }

        /// <summary>
        /// Generates a new Xml node with elementName, data and nodeAttributes passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file eg, for an XML element called <Username>Fred</Username>, the element name is 'Username).
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the element name eg, for an XML element called <Username>Fred</Username> the data would be 'Fred'.
        /// </param>
        /// <param name="nodeAttributes">
        /// An AttributeHelper class containing the attributes which should be written into the node.
        /// </param>
        /// <returns>
        /// An XmlNode, having called XmlDocument.CreateNode("element", elementName, "").
        /// </returns>
        public XmlNode GenerateNode(string elementName, string data, AttributeHelper nodeAttributes)
        {
            XmlNode node = GenerateNodePrivate(elementName, data, string.Empty);
            // Attributes are copied after the element and its text are created. A null
            // AttributeHelper throws here.
            nodeAttributes.CopyAttributesOntoNode(node);

            return node;
        }

        /// <summary>
        /// Generates a new Xml node with elementName, data, nodeAttributes and namespace passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file eg, for an XML element called <Username>Fred</Username>, the element name is 'Username).
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the element name eg, for an XML element called <Username>Fred</Username> the data would be 'Fred'.
        /// </param>
        /// <param name="nodeAttributes">
        /// An AttributeHelper class containing the attributes which should be written into the node.
        /// </param>
        /// <param name="namespc">
        /// The namespc.
        /// </param>
        /// <returns>
        /// An XmlNode, having called XmlDocument.CreateNode("element", elementName, namespc).
        /// </returns>
        public XmlNode GenerateNode(string elementName, string data, AttributeHelper nodeAttributes, string namespc)
        {
            XmlNode node = GenerateNodePrivate(elementName, data, namespc);
            nodeAttributes.CopyAttributesOntoNode(node);

            return node;
        }

        /// <summary>
        /// Generates a new Xml node with elementName, data, nodeAttributes and namespace passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file eg, for an XML element called <Username>Fred</Username>, the element name is 'Username).
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the element name eg, for an XML element called <Username>Fred</Username> the data would be 'Fred'.
        /// </param>
        /// <param name="namespc">
        /// The namespace of the element eg, for an XML element called <a:Username>Fred</a:Username> the namespace would be 'urn:example'.
        /// </param>
        /// <returns>
        /// An XmlNode, having called XmlDocument.CreateNode("element", elementName, namespc).
        /// </returns>
        public XmlNode GenerateNode(string elementName, string data, string namespc)
        {
            return GenerateNodePrivate(elementName, data, namespc);
        }

        /// <summary>
        /// Deletes the XmlNode from its parent node.
        /// </summary>
        /// <param name="deleteNode">
        /// The element to delete.
        /// </param>
        public static void DeleteNode(XmlNode deleteNode)
        {
            if (deleteNode == null || deleteNode.ParentNode == null)
            {
                // Orphaned nodes are rejected as well as null ones, because there is no parent to
                // remove from.
                throw new ArgumentNullException("deleteNode");
            }

            deleteNode.ParentNode.RemoveChild(deleteNode);
        }

        /// <summary>
        /// Concatenates a xPathQuery in full to avoid problems with XmlNode.selectSingleNode(). Returns a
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

            // Only when both ends carry the same kind of quote is one character removed from each
            // end. For example, 'abc' becomes abc.
            if (stringQuoteEnclosed)
            {
                if ((xPathValue.StartsWith("'", StringComparison.InvariantCulture) && xPathValue.EndsWith("'", StringComparison.InvariantCulture)) ||
                    (xPathValue.StartsWith("\"", StringComparison.InvariantCulture) && xPathValue.EndsWith("\"", StringComparison.InvariantCulture)))
                {
                    xPathValue = xPathValue.Substring(1, xPathValue.Length - 2);
                }
            }

            // Without quotes, the value is simply wrapped in single quotes. For example, abc
            // becomes 'abc'.
            int position = xPathValue.IndexOfAny(quote);
            if (position == -1)
            {
                concatenatedXpath = "'" + xPathValue + "'";
            }
            else
            {
                // Each quote character becomes its own literal, and the text between quotes is
                // single-quoted. For example, a'b"c becomes concat('a', "'", 'b', '"', 'c').
                concatenatedXpath = "concat(";
                while (position != -1)
                {
                    string currentSubstring = xPathValue.Substring(0, position);

                    // A quote at the first position still emits an empty literal '', so every
                    // quote is preceded by a piece.
                    concatenatedXpath = concatenatedXpath + "'" + currentSubstring + "', ";

                    if (xPathValue.Substring(position, 1) == "'")
                    {
                        concatenatedXpath += "\"'\", ";
                    }
                    else
                    {
                        concatenatedXpath += "'\"', ";
                    }

                    // Everything up to and including the quote is dropped, and the loop repeats on
                    // the remainder.
                    xPathValue = xPathValue.Substring(position + 1, (xPathValue.Length - position) - 1);

                    // now check the rest of the string.
                    position = xPathValue.IndexOfAny(quote);
                }

                // The remaining tail is always emitted, possibly as '', so the call ends with a
                // literal and a closing bracket.
                concatenatedXpath = concatenatedXpath + "'" + xPathValue + "')";
            }

            return concatenatedXpath;
        }

        /// <summary>
        /// This function generates xpath for a XmlNode based upon the document in which it belongs to.
        /// </summary>
        /// <param name="nodeToQuery">
        /// The node to extract xpath from.
        /// </param>
        /// <param name="namespaceMgr">
        /// The namespace manager, if any.
        /// </param>
        /// <returns>
        /// The xpath from the given node.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when a null node has been passed.</exception>
        /// <exception cref="ArgumentException">Thrown when a node has been orphaned.</exception>
        public static string XPathFromNode(XmlNode nodeToQuery, XmlNamespaceManager namespaceMgr)
        {
            if (nodeToQuery == null)
            {
                throw new ArgumentNullException("nodeToQuery");
            }

            // The walk goes from the node up to the document, adding one /name step per level to
            // the front of the result.
            XmlNode node = nodeToQuery;
            string xpath = string.Empty;
            XmlNode previousNode = null;
            while (true)
            {
                // The first pass is the node itself, so no step is added yet. Each later pass adds
                // the step for the child it came from.
                if (!nodeToQuery.Equals(node))
                {
                    // add the child separator
                    string name = previousNode.Name;
                    // Same-named siblings are counted under the parent to decide whether a
                    // position index is needed.
                    XmlNodeList matches = namespaceMgr == null ? node.SelectNodes(name) : node.SelectNodes(name, namespaceMgr);
                    if (matches.Count > 1)
                    {
                        // we need an index
                        bool foundChild = false;
                        int i = 0;
                        foreach (XmlNode n in matches)
                        {
                            // XPath positions start at 1, so the counter is incremented before
                            // comparing. The second match becomes name[2].
                            i++;
                            if (n.Equals(previousNode))
                            {
                                foundChild = true;
                                break;
                            }
                        }

                        // The child was not among its parent's same-named matches, so no index can
                        // be given.
                        if (!foundChild)
                        {
                            throw new ArgumentException(string.Format(UtilsRsrc.XML_HELPER_NODE_TO_XPATH_INVALID_CHILD, name));
                        }

                        xpath = "/" + name + "[" + i.ToString() + "]" + xpath;
                    }
                    else
                    {
                        xpath = "/" + name + xpath;
                    }
                }

                // The document has no parent, so the walk ends here and the path starts with /.
                // For example, the second item under root gives /root/item[2].
                if (node.ParentNode == null)
                {
                    // we hit the top of the parent tree
                    if (node.ParentNode == null && string.IsNullOrEmpty(xpath))
                    {
                        // Reached when the starting node has no parent, such as a detached node or
                        // the document itself, because no step was added.
                        throw new ArgumentException(string.Format(UtilsRsrc.XML_HELPER_NODE_TO_XPATH_ORPHAN));
                    }

                    return xpath;
                }

                previousNode = node;
                node = node.ParentNode;
            }
        }

        /// <summary>
        /// Converts a node into the xpath for querying from it's parent document. 
        /// This allows a node to be extracted using XmlHelper.GetNode(xpath (generated from this method), documentTree)
        /// </summary>
        /// <param name="nodeToQuery">
        /// The node to query from its document.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown when a null node has been passed.</exception>
        /// <exception cref="ArgumentException">Thrown when a node has been orphaned.</exception>
        /// <returns>
        /// The xpath from the given node.
        /// </returns>
        public static string XPathFromNode(XmlNode nodeToQuery)
        {
            return XPathFromNode(nodeToQuery, null);
        }

        /// <summary>
        /// Retrieves an XmlNode which is found at the xPath.
        /// </summary>
        /// <param name="relativePath">
        /// The x path to search for.
        /// </param>
        /// <param name="node">
        /// The node.  
        /// </param>
        /// <param name="namespaceMgr">
        /// The namespace manager.
        /// </param>
        /// <returns>
        /// Returns the XmlNode found at the xpath or null if no node was found.
        /// </returns>
        private static XmlNode GetNodePrivate(string relativePath, XmlNode node, XmlNamespaceManager namespaceMgr)
        {
            if (namespaceMgr == null)
            {
                // SelectSingleNode returns null when nothing matches.
                return node.SelectSingleNode(relativePath);
            }

            return node.SelectSingleNode(relativePath, namespaceMgr);
        }

        /// <summary>
        /// Retrieves nodes from the loaded XML document which are found at the specified path.
        /// </summary>
        /// <param name="relativePath">
        /// The x path to search for.
        /// </param>
        /// <param name="node">
        /// The node.  
        /// </param>
        /// <param name="namespaceMgr">
        /// The namespace manager, if any.
        /// </param>
        /// <returns>
        /// Returns a list of XmlNodes found at the xPath or a zero count list.
        /// </returns>
        private static XmlNodeList GetNodeListPrivate(string relativePath, XmlNode node, XmlNamespaceManager namespaceMgr)
        {
            if (namespaceMgr == null)
            {
                // When nothing matches, SelectNodes returns an empty list rather than null.
                return node.SelectNodes(relativePath);
            }

            return node.SelectNodes(relativePath, namespaceMgr);
        }

        /// <summary>
        /// Generates a new Xml node with elementName and data passed.
        /// </summary>
        /// <param name="elementName">
        /// Maps to the name of the element as shown in the XML file eg, for an XML element called <Username>Fred</Username>, the element name is 'Username).
        /// </param>
        /// <param name="data">
        /// Maps to the data to be inserted inside the element name eg, for an XML element called <Username>Fred</Username> the data would be 'Fred'.
        /// </param>
        /// <param name="namespaceURI">
        /// The schema namespace URI to be inserted with the node.
        /// </param>
        /// <returns>
        /// An XmlNode, having called XmlDocument.CreateNode("element", elementName, "").
        /// </returns>
        private XmlNode GenerateNodePrivate(string elementName, string data, string namespaceURI)
        {
            // The element is created in this helper's document but not attached. The caller must
            // insert it.
            XmlNode element = XmlDocument.CreateNode(XmlNodeType.Element, elementName, namespaceURI);

            // Only an empty string skips InnerText. A null data value reaches InnerText.
            if (data != string.Empty)
            {
                element.InnerText = data;
            }

            return element;
        }

        /// <summary>
        /// Creates the initial xml document and adds it to xmlDocument.
        /// </summary>
        /// <param name="document">
        /// The empty XML document instance.
        /// </param>
        /// <param name="encodingMethod">
        /// The encodingMethod.
        /// </param>
        private void InitialiseDocument(XmlDocument document, string encodingMethod)
        {
            // An empty or null name leaves the encoding out of the declaration.
            string encoding = string.IsNullOrEmpty(encodingMethod) ? string.Empty : string.Format(" encoding=\"{0}\"", encodingMethod);
            XmlProcessingInstruction pi = document.CreateProcessingInstruction("xml", "version=\"1.0\"" + encoding);
            XmlDocument.AppendChild(pi);
        }

        /// <summary>
        /// Creates an empty XmlDocument instance with no XmlResolver.
        /// </summary>
        /// <returns>An XmlDocument instance without an XmlResolver specified, thus stopping it contacting the url mentioned inside DTDs</returns>
        private static XmlDocument CreateXmlDocument()
        {
            XmlDocument document = new XmlDocument();
            // Without a resolver, the document does not fetch external resources named in a DTD.
            document.XmlResolver = null;
            return document;
        }
        #endregion
    }
}
