/*
 * Parses an Adonix SOAP response string into a CAdxResultXml. Read loads the XML, finds Body,
 * throws on a SOAP Fault and indexes each Body child that has an id attribute. It then finds the
 * operation's return element and follows href pointers into that index wherever a value is stored
 * out of line. Elements are matched by local name, so prefixes do not matter, and missing or nil
 * values fall back to defaults instead of failing. Structural problems surface as
 * SageX3TransactionException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Pelrobex.Connectors.SageX3.X3WebService
{
	/**************************************************************************
 *  Reverses the Sage X3 SOAP responses into CAdxResultXml. Handles both the
 *  href=#id2 indirection form and inline multiRef elements, surfaces SOAP 
 *  Faults as SageX3TransactionException, and copes with namespace-prefixed
 *  element names.
 * ************************************************************************/

	internal static class X3SoapReader
	{
		private const string ELEM_ENVELOPE = "Envelope";
		private const string ELEM_BODY = "Body";
		private const string ELEM_FAULT = "Fault";

		private const string ELEM_FAULT_STRING = "faultstring";
		private const string ELEM_FAULT_CODE = "faultcode";

		private const string ATTR_ID = "id";
		private const string ATTR_HREF = "href";
		private const string ATTR_NIL = "nil";

		private const string ELEM_MESSAGES = "messages";
		private const string ELEM_RESULT_XML = "resultXml";
		private const string ELEM_STATUS = "status";
		private const string ELEM_TECHNICAL_INFOS = "technicalInfos";

		public static CAdxResultXml Read(string envelope, string returnElementName)
		{
			// A null XmlResolver stops LoadXml from fetching external resources, such as a DTD,
			// that the response refers to.
			XmlDocument document = new XmlDocument() {
				XmlResolver = null
			};

			try
			{
				document.LoadXml(envelope);
			}
			catch (XmlException ex)
			{
				throw new SageX3TransactionException(SageX3Rsrc.SOAP_RESPONSE_NOT_XML, ex);
			}

			XmlElement body = FindBody(document);
			// The fault check runs before the return lookup, so a fault response reports the
			// server's fault text rather than a missing-return error.
			ThrowIfFault(body);

			// The index is built before any dereferencing, because a pointer may come before its
			// target in Body.
			Dictionary<string, XmlElement> references = CollectReferences(body);
			XmlElement returnElement = FindReturnElement(body, returnElementName);

			if (returnElement == null)
				throw new SageX3TransactionException(String.Format(SageX3Rsrc.SOAP_RESPONSE_MISSING_RETURN, returnElementName));

			XmlElement element = Dereference(returnElement, references);

			CAdxResultXml result = new CAdxResultXml();
			result.status = ReadInt(Child(element, ELEM_STATUS, references));
			result.resultXml = ReadString(Child(element, ELEM_RESULT_XML, references));
			result.messages = ReadMessages(Child(element, ELEM_MESSAGES, references), references);
			result.technicalInfos = ReadTechnicalInfos(Child(element, ELEM_TECHNICAL_INFOS, references), references);

			return result;
		}

		private static XmlElement FindBody(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;

			// Only the SOAP 1.1 envelope namespace is accepted; a root in any other namespace is
			// rejected even if it is named Envelope.
			if (root == null || root.LocalName != ELEM_ENVELOPE || root.NamespaceURI != X3SoapEnvelope.NS_SOAP_ENVELOPE)
				throw new SageX3TransactionException(SageX3Rsrc.SOAP_RESPONSE_NOT_ENVELOPE);

			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement child = node as XmlElement;

				if (child != null && child.LocalName == ELEM_BODY && child.NamespaceURI == X3SoapEnvelope.NS_SOAP_ENVELOPE)
					return child;
			}

			throw new SageX3TransactionException(SageX3Rsrc.SOAP_RESPONSE_NOT_ENVELOPE);
		}

		private static void ThrowIfFault(XmlElement body)
		{
			foreach (XmlNode node in body.ChildNodes)
			{
				XmlElement child = node as XmlElement;

				if (child == null || child.LocalName != ELEM_FAULT || child.NamespaceURI != X3SoapEnvelope.NS_SOAP_ENVELOPE)
					continue;

				string faultString = null;
				string faultCode = null;

				foreach (XmlNode faultNode in child.ChildNodes)
				{
					XmlElement faultChild = faultNode as XmlElement;

					if (faultChild == null)
						continue;

					// Both children are matched by local name alone, and the last occurrence wins;
					// a missing one goes into the message as null. The throw below means only the
					// first Fault is ever reported.
					if (faultChild.LocalName == ELEM_FAULT_STRING)
						faultString = faultChild.InnerText;

					if (faultChild.LocalName == ELEM_FAULT_CODE)
						faultCode = faultChild.InnerText;
				}

				throw new SageX3TransactionException(String.Format(SageX3Rsrc.SOAP_RESPONSE_FAULT, faultCode, faultString));
			}
		}

		private static Dictionary<string, XmlElement> CollectReferences(XmlElement body)
		{
			Dictionary<string, XmlElement> references = new Dictionary<string, XmlElement>(StringComparer.Ordinal);

			foreach (XmlNode node in body.ChildNodes)
			{
				XmlElement child = node as XmlElement;

				if (child == null)
					continue;

				// GetAttribute returns an empty string when id is absent, and such children are
				// skipped; if an id repeats, the later element is kept.
				string id = child.GetAttribute(ATTR_ID);

				if (!String.IsNullOrEmpty(id))
					references[id] = child;
			}

			return references;
		}

		private static XmlElement FindReturnElement(XmlElement body, string returnElementName)
		{
			foreach (XmlNode node in body.ChildNodes)
			{
				XmlElement operation = node as XmlElement;

				if (operation == null)
					continue;

				// The search covers the children of every Body child, not just the first, and
				// returns the first element whose local name matches whatever its prefix; for a
				// read call that is readReturn.
				foreach (XmlNode resultNode in operation.ChildNodes)
				{
					XmlElement result = resultNode as XmlElement;

					if (result != null && result.LocalName == returnElementName)
						return result;
				}
			}

			return null;
		}

		private static XmlElement Dereference(XmlElement element, Dictionary<string, XmlElement> references)
		{
			string href = element.GetAttribute(ATTR_HREF);

			if (String.IsNullOrEmpty(href))
				return element;

			// A pointer such as #id0 becomes the key id0. Only one hop is followed: the target is
			// returned as it is, even if it has an href of its own.
			string key = href.StartsWith("#", StringComparison.Ordinal) ? href.Substring(1) : href;

			if (!references.ContainsKey(key))
				throw new SageX3TransactionException(String.Format(SageX3Rsrc.SOAP_RESPONSE_UNRESOLVED_REF, href));

			return references[key];
		}

		private static XmlElement Child(XmlElement parent, string name, Dictionary<string, XmlElement> references)
		{
			if (parent == null)
				return null;

			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement child = node as XmlElement;

				if (child == null || child.LocalName != name)
					continue;

				// Only the first element with this name is considered. If it has xsi:nil="true",
				// null is returned even when a later sibling has the same name.
				if (child.GetAttribute(ATTR_NIL, X3SoapEnvelope.NS_XSI) == "true")
					return null;

				return Dereference(child, references);
			}

			return null;
		}

		private static CAdxMessage[] ReadMessages(XmlElement messagesElement, Dictionary<string, XmlElement> references)
		{
			List<CAdxMessage> messages = new List<CAdxMessage>();

			// A missing or nil messages element gives an empty array, never null.
			if (messagesElement == null)
				return messages.ToArray();

			foreach (XmlNode node in messagesElement.ChildNodes)
			{
				// Each element child counts as one message whatever its name, and each may be
				// inline or an href into the index.
				XmlElement item = node as XmlElement;

				if (item == null)
					continue;

				XmlElement resolved = Dereference(item, references);

				messages.Add(new CAdxMessage() {
					message = ReadString(Child(resolved, "message", references)),
					type = ReadString(Child(resolved, "type", references))
				});
			}

			return messages.ToArray();
		}

		private static CAdxTechnicalInfos ReadTechnicalInfos(XmlElement element, Dictionary<string, XmlElement> references)
		{
			CAdxTechnicalInfos info = new CAdxTechnicalInfos();

			// When there is no technical info, the result still gets a non-null object with no
			// fields read.
			if (element == null)
				return info;

			info.busy = ReadBool(Child(element, "busy", references));
			info.totalDuration = ReadDouble(Child(element, "totalDuration", references));
			info.processReport = ReadString(Child(element, "processReport", references));
			info.processReportSize = ReadInt(Child(element, "processReportSize", references));
			info.traceRequest = ReadString(Child(element, "traceRequest", references));
			info.traceRequestSize = ReadInt(Child(element, "traceRequestSize", references));

			return info;
		}

		private static string ReadString(XmlElement element)
		{
			return element == null ? null : element.InnerText;
		}

		private static int ReadInt(XmlElement element)
		{
			int value;

			// Missing, nil, non-numeric or out-of-range text reads as 0: "12" gives 12, while
			// "1.5" and "abc" give 0.
			return element != null && Int32.TryParse(element.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		private static double ReadDouble(XmlElement element)
		{
			double value;

			// Invariant culture fixes the decimal point: "0.25" gives 0.25 and "1E3" gives 1000,
			// while "0,25" fails and reads as 0.
			return element != null && Double.TryParse(element.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		private static bool ReadBool(XmlElement element)
		{
			// Only the text true, in any letter case, reads as true; "1" and a missing element
			// both read as false.
			return element != null && String.Equals(element.InnerText, "true", StringComparison.OrdinalIgnoreCase);
		}
	}
}
