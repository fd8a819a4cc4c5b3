using System.Linq;
using System.Text;
using Pelrobex.JobProcessor;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Web;
using Pelrobex.Utils.DTO;
using Pelrobex.Log;
using Pelrobex.Connectors.SagePay.Gateway;

namespace Pelrobex.Connectors.SagePay {
	/// <summary>
	/// Base Message class from which all other SagePay messages are derived from.
	/// </summary>
	/// <since>Jun 2007</since>
	internal class RequestMessage : SagePayMessage {
		/// <summary>
		/// Constructs a post string from the fields in this class..
		/// </summary>
		public virtual string ConstructPostString() {
			// Build up the post message
			StringBuilder strPost = new StringBuilder();
			// Pairs come out in the enumeration order of _postValues, joined by '&' with none
			// leading or trailing; no values give an empty string.
			foreach (string key in _postValues.Keys) {
				if (strPost.Length > 0) {
					strPost.Append("&");
				}
				// Only the value is URL-encoded, as ISO-8859-15; the key goes in as it stands, so
				// keys must already be valid in form-encoded text.
				strPost.Append(key + "=" + HttpUtility.UrlEncode(_postValues[key], Encoding.GetEncoding("ISO-8859-15")));
			}

			return strPost.ToString();
		}
	}
}
