/*
 * Builds the request body for the XML reporting calls. It writes command, vendor and user first,
 * then the remaining post values, and appends the reporting password last. It signs all of these
 * with an MD5 hash of the inner XML, then removes the password so that only the signature travels.
 * The result is URL-encoded into an XML= form field.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Connectors.SagePay
{
	class XmlMessage : RequestMessage
	{
		#region Private Members

		private readonly string _reportingPassword;

		private readonly string _reportingUser;

		#endregion

		#region Ctor

		public XmlMessage(string reportingUser, string reportingPassword)
		{
			// Null and empty are both rejected, which catches the string.Empty default the
			// connector uses when ReportingUser is absent.
			if (string.IsNullOrEmpty(reportingUser))
			{
				throw new ArgumentNullException("reportingUser", string.Format(SagePayRsrc.REPORTING_USER_PARAM_EMPTY, "ReportingUser"));
			}

			if (string.IsNullOrEmpty(reportingPassword))
			{
				throw new ArgumentNullException("reportingPassword", string.Format(SagePayRsrc.REPORTING_USER_PARAM_EMPTY, "ReportingPass"));
			}

			_reportingUser = reportingUser;
			_reportingPassword = reportingPassword;

		}

		#endregion

		/// <summary>
		/// Constructs an XML message with all fields in the post field,
		/// with the exception of Vendor etc
		/// </summary>
		/// <returns></returns>
		public override string ConstructPostString()
		{
			XmlHelper xmlHelper = new XmlHelper();
			var root = xmlHelper.GenerateNode("vspaccess");

			//command
			XmlHelper.InsertNode(root, xmlHelper.GetNode("/"));
			XmlHelper.InsertNode(xmlHelper.GenerateNode("command", this._postValues["command"]), root);
			XmlHelper.InsertNode(xmlHelper.GenerateNode("vendor", this.MerchantID), root);
			XmlHelper.InsertNode(xmlHelper.GenerateNode("user", this._reportingUser), root);

			// These keys are written explicitly elsewhere or must never be copied. The LINQ
			// Contains check is case-sensitive, so a key differing only in case passes through.
			string[] blockedFields = new string[] { "command", "Vendor", "VPSProtocol", "TxType", "VendorTxCode", "user", "password" };
			//add the required values....
			foreach (var item in this._postValues.Keys)
			{
				if (!blockedFields.Contains(item))
				{
					XmlHelper.InsertNode(xmlHelper.GenerateNode(item, this._postValues[item]), root);
				}
			}

			XmlHelper.InsertNode(xmlHelper.GenerateNode("password", this._reportingPassword), root);

			// The hash covers only the child nodes, including the password, and not the vspaccess
			// tags themselves.
			string signature = MD5.HashString(root.InnerXml);

			var passwordNode = xmlHelper.GetNode("vspaccess/password");
			root.RemoveChild(passwordNode);

			XmlHelper.InsertNode(xmlHelper.GenerateNode("signature", signature), root);


			// ISO-8859-15 sets how non-ASCII characters are percent-encoded.
			return "XML=" + HttpUtility.UrlEncode(root.OuterXml, Encoding.GetEncoding("ISO-8859-15"));
		}
	}
}
