/*
 * Wraps the Adonix operations getDescription, run, save, modify, read and query in typed methods
 * that all funnel into Invoke. Invoke builds the envelope with X3SoapEnvelope, passes it to the
 * transport and parses the reply with X3SoapReader. The reader looks for an element named after
 * the operation plus Return, such as readReturn. All calls share one transport, and disposing the
 * client disposes that transport.
 */
using System;

using Pelrobex.Data.Transform.Webservices;

namespace Pelrobex.Connectors.SageX3.X3WebService
{
	/**************************************************************************
 *  Speaks the Sage X3 Adonix SOAP contract: one operation per CRUD document
 *  method (getDescription, run, save, modify, read, query), each returning
 *  the uniform CAdxResultXml.
 * ************************************************************************/

	internal class X3SoapClient : IDisposable
	{
		private const string OP_GET_DESCRIPTION = "getDescription";
		private const string OP_RUN = "run";
		private const string OP_SAVE = "save";
		private const string OP_MODIFY = "modify";
		private const string OP_READ = "read";
		private const string OP_QUERY = "query";

		private const string RETURN_SUFFIX = "Return";

		private const string PAYLOAD_INPUT_XML = "inputXml";
		private const string PAYLOAD_OBJECT_XML = "objectXml";

		private readonly IX3SoapTransport _transport;
		private bool _disposed;

		public X3SoapClient(IX3SoapTransport transport)
		{
			_transport = transport;
		}

		public CAdxResultXml GetDescription(CAdxCallContext callContext, string publicName)
		{
			return Invoke(OP_GET_DESCRIPTION, callContext, publicName, null, null, null, null);
		}

		/// <summary>
		/// Run differs from Save only in the payload element name: Run sends inputXml, while Save
		/// and Modify send objectXml.
		/// </summary>
		public CAdxResultXml Run(CAdxCallContext callContext, string publicName, string inputXml)
		{
			return Invoke(OP_RUN, callContext, publicName, null, PAYLOAD_INPUT_XML, inputXml, null);
		}

		public CAdxResultXml Save(CAdxCallContext callContext, string publicName, string objectXml)
		{
			return Invoke(OP_SAVE, callContext, publicName, null, PAYLOAD_OBJECT_XML, objectXml, null);
		}

		public CAdxResultXml Modify(CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys, string objectXml)
		{
			return Invoke(OP_MODIFY, callContext, publicName, objectKeys, PAYLOAD_OBJECT_XML, objectXml, null);
		}

		public CAdxResultXml Read(CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys)
		{
			return Invoke(OP_READ, callContext, publicName, objectKeys, null, null, null);
		}

		/// <summary>
		/// Query is the only operation that passes listSize, so its envelope alone carries a
		/// listSize element.
		/// </summary>
		public CAdxResultXml Query(CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys, int listSize)
		{
			return Invoke(OP_QUERY, callContext, publicName, objectKeys, null, null, listSize);
		}

		/// <summary>
		/// A null objectKeys, payloadElement or listSize leaves the matching element out of the
		/// envelope entirely, rather than writing it as nil.
		/// </summary>
		private CAdxResultXml Invoke(string operation, CAdxCallContext callContext, string publicName, CAdxParamKeyValue[] objectKeys, string payloadElement, string payload, int? listSize)
		{
			string envelope = X3SoapEnvelope.Write(operation, callContext, publicName, objectKeys, payloadElement, payload, listSize);
			string response = _transport.Send(envelope);

			return X3SoapReader.Read(response, operation + RETURN_SUFFIX);
		}

		public void Dispose()
		{
			if (_disposed)
				return;

			// A transport without IDisposable is left alone. X3HttpConnectionTransport does
			// implement it, and it closes its connection only when it owns that connection.
			_disposed = true;

			((_transport as IDisposable))?.Dispose();
		}
	}
}
