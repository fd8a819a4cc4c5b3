using System;
using System.Linq;
using System.Xml;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Collection of methods for handling error messages from Chilkat dll
    /// </summary>
    public static class ChilkatErrorHandler
    {
        #region Integer Results

        /// <summary>
        /// Chilkat integer methods signal success with 1; any other value, including 0 or -1, is
        /// treated as failure.
        /// </summary>
        private const int EMAIL_ACTION_SUCCESS = 1;

        #endregion

        /// <summary>
        /// Header and environment lines from the log are dropped by a case-insensitive substring
        /// match on these markers.
        /// </summary>
        private static readonly string[] _logsToIgnore = { "chilkatLog:", "dlldate:", "chilkatversion:", "unlockprefix:", "unlockstatus:", "architecture:", "language:", "verboselogging", "--chilkatlog" };

        /// <summary>
        /// Handles boolean result from a Chilkat method
        /// </summary>
        /// <param name="result">Boolean result from method</param>
        /// <param name="chilkatObject">The chilkat object.</param>
        public static void HandleChilkatResult(bool result, object chilkatObject)
        {
            if (!result)
            {
                // The object must expose a LastErrorXml property, read by reflection; if it does
                // not, this line throws NullReferenceException instead of UtilException.
                throw new UtilException(GenerateError(chilkatObject.GetType().GetProperty("LastErrorXml").GetValue(chilkatObject, null) as string));
            }
        }

        /// <summary>
        /// Handles int result from a Chilkat method
        /// </summary>
        /// <param name="result">Int result from method</param>
        /// <param name="chilkatObject">The chilkat object.</param>
        public static void HandleChilkatResult(int result, object chilkatObject)
        {
            if (result != EMAIL_ACTION_SUCCESS)
            {
                throw new UtilException(GenerateError(chilkatObject.GetType().GetProperty("LastErrorXml").GetValue(chilkatObject, null) as string));
            }
        }

        /// <summary>
        /// Handles object result from a Chilkat method
        /// </summary>
        /// <typeparam name="T">Expected type of object returned</typeparam>
        /// <param name="func">Method or function to execute</param>
        /// <param name="chilkatObject">The chilkat object.</param>
        /// <returns>Object returned from Chilkat method</returns>
        public static T HandleChilkatResult<T>(Func<T> func, object chilkatObject)
        {
            var result = func();

            // For value types T the result is never null, so this check only applies to reference
            // results.
            if (result == null)
            {
                throw new UtilException(GenerateError(chilkatObject.GetType().GetProperty("LastErrorXml").GetValue(chilkatObject, null) as string));
            }

            return result;
        }

        /// <summary>
        /// Takes a message pulled from <see cref="chilkatTextResult"/> and removes the log header lines and indentation
        /// </summary>
        /// <param name="chilkatTextResult">lastErrorText from Mail Sending operations</param>
        /// <returns>Returns a nicely formatted error message</returns>
        public static string GenerateTextMessage(string chilkatTextResult)
        {
            try
            {
                var contentLines = chilkatTextResult.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                // Lines are split on Environment.NewLine only; the first two characters of each
                // kept line are removed as log indentation.
                return string.Join(Environment.NewLine, contentLines.Where(i => !_logsToIgnore.Any(s => i.IndexOf(s, StringComparison.InvariantCultureIgnoreCase) >= 0)).Select(i => i.Length >= 2 ? i.Substring(2) : i));
            }
            catch (Exception)
            {
                // On any failure, including null input, the raw text is returned unchanged.
                return chilkatTextResult;
            }
        }

        /// <summary>
        /// Generates a formatted error message from the <see cref="xmlError"/> string
        /// </summary>
        /// <param name="xmlError">lastErrorXml from Chilkat methods</param>
        /// <returns>Returns a nicely formatted error message</returns>
        public static string GenerateError(string xmlError)
        {
            try
            {
                var doc = new XmlDocument();
                // Malformed XML or a missing outer node makes this fall back to returning the raw
                // error string.
                doc.LoadXml(xmlError);

                return GenerateResult(doc.SelectSingleNode(Pelrobex.Resources.GlobalResources.CHILKAT_ERR_LOG_OUTER_NODE).ChildNodes);
            }
            catch (Exception)
            {
                return xmlError;
            }
        }

        private static string GenerateResult(XmlNodeList errorNodes)
        {
            var errorMessage = string.Empty;

            foreach (XmlNode node in errorNodes)
            {
                if (node.NodeType == XmlNodeType.Text)
                {
                    continue;
                }
                var nodeName = node.Name;
                var nodeInnerText = node.InnerText;
                // Nodes with more than one child are flattened recursively; leaf nodes contribute
                // a "name - text," line unless filtered.
                if (node.ChildNodes.Count > 1)
                {
                    errorMessage += GenerateResult(node.ChildNodes);
                }
                else
                {
                    // Skips the date, unlock, username and component nodes, empty entries, and
                    // entries that mention the vendor site.
                    if (nodeName != Pelrobex.Resources.GlobalResources.CHILKAT_ERR_LOG_DLL_DATE_NODE && nodeName != Pelrobex.Resources.GlobalResources.CHILKAT_ERR_LOG_UNLOCK_NODE && nodeName != Pelrobex.Resources.GlobalResources.CHILKAT_ERR_LOG_USERNAME_NODE && nodeName != Pelrobex.Resources.GlobalResources.CHILKAT_ERR_LOG_COMPONENT_NODE && !string.IsNullOrEmpty(nodeInnerText) && !nodeInnerText.Contains("www.chilkatsoft.com"))
                    {
                        errorMessage = string.Format("{0}{1} - {2},{3}", errorMessage, nodeName, nodeInnerText, Environment.NewLine);
                    }
                }
            }

            return errorMessage;
        }
    }
}
