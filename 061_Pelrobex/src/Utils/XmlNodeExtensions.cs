using System.Xml;

namespace Pelrobex.Utils
{
    /// <summary>
    /// The node operations of <see cref="XmlHelper"/> in the form the transaction classes call them.
    /// </summary>
    public static class XmlNodeExtensions
    {
        public static void InsertNode(this XmlNode sourceNode, XmlNode destinationNode) => XmlHelper.InsertNode(sourceNode, destinationNode);

        public static void DeleteNode(this XmlNode node) => XmlHelper.DeleteNode(node);

        public static string XPathFromNode(this XmlNode node) => XmlHelper.XPathFromNode(node);
    }
}
