/*
 * Serialises the message's values into a form-encoded POST body, joining key=value pairs with '&'.
 */
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Pelrobex.Connectors.SagePay
{
    internal class RequestMessage : SagePayMessage
    {
        public virtual string ConstructPostString()
        {
            StringBuilder buffer = new StringBuilder();
            ICollection<string> postKeys = _postValues.Keys;
            foreach (string key in postKeys)
            {
                if (buffer.Length > 0)
                {
                    buffer.Append("&");
                }
                // Values are URL-encoded as ISO-8859-15 while keys are appended unencoded; the
                // pair order is whatever order the dictionary enumerates its keys in.
                buffer.Append(key + "=" + HttpUtility.UrlEncode(_postValues[key], Encoding.GetEncoding("ISO-8859-15")));
            }
            return buffer.ToString();
        }
    }
}
