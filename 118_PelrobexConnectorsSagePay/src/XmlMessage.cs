/*
 * Builds a reporting request as a signed XML post body from the message's post values and a
 * reporting user and password. ConstructPostString writes a vspaccess element holding command,
 * vendor and user, then each non-reserved post value, then the password. It hashes the element's
 * inner XML with MD5, swaps the password for that signature, and returns the XML URL-encoded after
 * "XML=". The password itself never appears in the output; it only shapes the signature.
 */
using System;
using System.Text;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Connectors.SagePay
{
    internal class XmlMessage : RequestMessage
    {
        private readonly string _reportingPassword;
        private readonly string _reportingUser;

        public XmlMessage(string reportingUser, string reportingPassword)
        {
            // Both credentials must be non-empty; null or "" throws ArgumentNullException naming
            // the ReportingUser or ReportingPass setting.
            if (String.IsNullOrEmpty(reportingUser))
            {
                throw new ArgumentNullException("reportingUser",
                                                string.Format(SagePayRsrc.REPORTING_USER_PARAM_EMPTY,
                                                              "ReportingUser"));
            }

            if (String.IsNullOrEmpty(reportingPassword))
            {
                throw new ArgumentNullException("reportingPassword",
                                                string.Format(SagePayRsrc.REPORTING_USER_PARAM_EMPTY,
                                                              "ReportingPass"));
            }

            _reportingUser = reportingUser;
            _reportingPassword = reportingPassword;
        }

        public override string ConstructPostString()
        {
            XmlHelper xh = new XmlHelper();
            System.Xml.XmlNode mainNode = xh.GenerateNode("vspaccess");
            XmlHelper.InsertNode(mainNode, xh.GetNode("/")); // insert vspaccess node into doc
            XmlHelper.InsertNode(xh.GenerateNode("command", _postValues["command"]), mainNode);
            XmlHelper.InsertNode(xh.GenerateNode("vendor", MerchantID), mainNode);
            XmlHelper.InsertNode(xh.GenerateNode("user", _reportingUser), mainNode);

            string[] reserved = new[]
                             {
                                 "command",
                                 "Vendor",
                                 "VPSProtocol",
                                 "TxType",
                                 "VendorTxCode",
                                 "user",
                                 "password"
                             };
            // The reserved check uses case-sensitive string equality, so a key "vendor" would be
            // written as its own element while "Vendor" is skipped. Command, user and password are
            // written separately.
            foreach (string key in _postValues.Keys)
            {
                if (!(Array.Exists(reserved, key.Equals)))
                {
                    XmlHelper.InsertNode(xh.GenerateNode(key, _postValues[key]), mainNode);
                }
            }

            XmlHelper.InsertNode(xh.GenerateNode("password", _reportingPassword), mainNode);

            // The signature covers the inner XML in this exact order, so changing the element
            // order changes the signature.
            string signature = MD5.HashString(mainNode.InnerXml);

            System.Xml.XmlNode passwordNode = xh.GetNode("vspaccess/password");
            mainNode.RemoveChild(passwordNode);
            XmlHelper.InsertNode(xh.GenerateNode("signature", signature), mainNode);
            return "XML=" + System.Web.HttpUtility.UrlEncode(mainNode.OuterXml, Encoding.GetEncoding("ISO-8859-15"));
        }
    }
}
