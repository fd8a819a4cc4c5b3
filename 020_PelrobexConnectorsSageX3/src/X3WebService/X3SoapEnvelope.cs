/*
 * Serialises one Adonix request into an RPC-style SOAP 1.1 string: an Envelope holds a Body, which
 * holds a wss-qualified operation element. That element's children are callContext, publicName,
 * optional objectKeys, an optional payload string and an optional listSize, in that order. Every
 * leaf carries an xsi:type attribute, and a null string becomes an xsi:nil element, which
 * X3SoapReader's nil check mirrors. The XML is built in a StringBuilder through a writer that
 * declares UTF-8.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Pelrobex.Connectors.SageX3.X3WebService
{
	/**************************************************************************
 *  Builds the SOAP/1.1 envelopes (RPC style, SOAP-encoding) for the Sage X3
 *  Adonix webservice.
 * ************************************************************************/

	internal static class X3SoapEnvelope
	{
		public const string NS_SOAP_ENVELOPE = "http://schemas.xmlsoap.org/soap/envelope/";
		public const string NS_SOAP_ENCODING = "http://schemas.xmlsoap.org/soap/encoding/";
		public const string NS_XSD = "http://www.w3.org/2001/XMLSchema";
		public const string NS_XSI = "http://www.w3.org/2001/XMLSchema-instance";
		public const string NS_WSS = "http://www.adonix.com/WSS";

		private const string PFX_SOAP_ENVELOPE = "soapenv";
		private const string PFX_SOAP_ENCODING = "soapenc";
		private const string PFX_XSD = "xsd";
		private const string PFX_XSI = "xsi";
		private const string PFX_WSS = "wss";

		private const string TYPE_STRING = "xsd:string";
		private const string TYPE_INT = "xsd:int";
		private const string TYPE_ARRAY = "soapenc:Array";
		private const string TYPE_CALL_CONTEXT = "wss:CAdxCallContext";
		private const string TYPE_PARAM_KEY_VALUE = "wss:CAdxParamKeyValue";
		private const string ARRAY_TYPE_PARAM_KEY_VALUE_FMT = "wss:CAdxParamKeyValue[{0}]";

		private const string ELEM_CALL_CONTEXT = "callContext";
		private const string ELEM_PUBLIC_NAME = "publicName";
		private const string ELEM_OBJECT_KEYS = "objectKeys";
		private const string ELEM_ITEM = "item";

		private const string ATTR_TYPE = "type";
		private const string ATTR_NIL = "nil";
		private const string ATTR_ARRAY_TYPE = "arrayType";
		private const string ATTR_ENCODING_STYLE = "encodingStyle";

		public static string Write(string operation, CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys, string payloadElement, string payload, int? listSize)
		{
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings() {
				Encoding = Encoding.UTF8,
				OmitXmlDeclaration = false,
				Indent = false
			};

			// XmlWriter takes the declared encoding from the TextWriter, not from
			// settings.Encoding. A plain StringWriter would declare utf-16 and contradict the
			// utf-8 content type that the transport sends.
			using (System.IO.StringWriter stringWriter = new Utf8StringWriter(builder))
			using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
			{
				writer.WriteStartElement(PFX_SOAP_ENVELOPE, "Envelope", NS_SOAP_ENVELOPE);
				// Declaring these prefixes on the root lets every later xsi, soapenc and wss
				// attribute reuse them instead of getting prefixes generated by the writer.
				writer.WriteAttributeString("xmlns", PFX_XSD, null, NS_XSD);
				writer.WriteAttributeString("xmlns", PFX_XSI, null, NS_XSI);
				writer.WriteAttributeString("xmlns", PFX_SOAP_ENCODING, null, NS_SOAP_ENCODING);
				writer.WriteAttributeString("xmlns", PFX_WSS, null, NS_WSS);

				writer.WriteStartElement(PFX_SOAP_ENVELOPE, "Body", NS_SOAP_ENVELOPE);
				writer.WriteAttributeString(PFX_SOAP_ENVELOPE, ATTR_ENCODING_STYLE, NS_SOAP_ENVELOPE, NS_SOAP_ENCODING);

				// The operation element is namespace-qualified, while the parameter elements
				// written inside it carry no namespace.
				writer.WriteStartElement(PFX_WSS, operation, NS_WSS);
				WriteCallContext(writer, callContext);
				WriteTypedString(writer, ELEM_PUBLIC_NAME, publicName);

				if (objectKeys != null)
					WriteObjectKeys(writer, objectKeys);

				if (payloadElement != null)
					WriteTypedString(writer, payloadElement, payload);

				if (listSize != null)
				{
					writer.WriteStartElement("listSize");
					writer.WriteAttributeString(PFX_XSI, ATTR_TYPE, NS_XSI, TYPE_INT);
					// Invariant culture keeps the sign and digits independent of the thread
					// culture.
					writer.WriteString(listSize.Value.ToString(CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}

				// Closes the operation, Body and Envelope in that order; the using blocks then
				// flush the writer into the builder before it is read.
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			return builder.ToString();
		}

		/// <summary>
		/// callContext itself must not be null; any of its fields may be, and each null field is
		/// sent as nil.
		/// </summary>
		private static void WriteCallContext(XmlWriter writer, CAdxCallContext callContext)
		{
			writer.WriteStartElement(ELEM_CALL_CONTEXT);
			writer.WriteAttributeString(PFX_XSI, ATTR_TYPE, NS_XSI, TYPE_CALL_CONTEXT);
			WriteTypedString(writer, "codeLang", callContext.codeLang);
			WriteTypedString(writer, "codeUser", callContext.codeUser);
			WriteTypedString(writer, "password", callContext.password);
			WriteTypedString(writer, "poolAlias", callContext.poolAlias);
			WriteTypedString(writer, "poolId", callContext.poolId);
			WriteTypedString(writer, "requestConfig", callContext.requestConfig);
			writer.WriteEndElement();
		}

		private static void WriteObjectKeys(XmlWriter writer, CAdxParamKeyValue[] objectKeys)
		{
			writer.WriteStartElement(ELEM_OBJECT_KEYS);
			// The declared array length comes from the input: two keys give
			// wss:CAdxParamKeyValue[2], and an empty array gives [0] with no item elements.
			writer.WriteAttributeString(PFX_SOAP_ENCODING, ATTR_ARRAY_TYPE, NS_SOAP_ENCODING, String.Format(CultureInfo.InvariantCulture, ARRAY_TYPE_PARAM_KEY_VALUE_FMT, objectKeys.Length));
			writer.WriteAttributeString(PFX_XSI, ATTR_TYPE, NS_XSI, TYPE_ARRAY);

			foreach (CAdxParamKeyValue key in objectKeys)
			{
				writer.WriteStartElement(ELEM_ITEM);
				writer.WriteAttributeString(PFX_XSI, ATTR_TYPE, NS_XSI, TYPE_PARAM_KEY_VALUE);
				WriteTypedString(writer, "key", key.key);
				WriteTypedString(writer, "value", key.value);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// A null value gives an empty element with xsi:nil="true", while an empty string gives an
		/// empty element without it, so the two stay distinguishable in the request.
		/// </summary>
		private static void WriteTypedString(XmlWriter writer, string elementName, string value)
		{
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString(PFX_XSI, ATTR_TYPE, NS_XSI, TYPE_STRING);

			if (value == null)
				writer.WriteAttributeString(PFX_XSI, ATTR_NIL, NS_XSI, "true");
			else
				writer.WriteString(value);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Only the reported Encoding changes; the text is still held in the StringBuilder as a
		/// .NET string.
		/// </summary>
		private class Utf8StringWriter : System.IO.StringWriter
		{
			public Utf8StringWriter(StringBuilder builder)
				: base(builder)
			{
			}

			public override Encoding Encoding
			{
				get { return Encoding.UTF8; }
			}
		}
	}
}
