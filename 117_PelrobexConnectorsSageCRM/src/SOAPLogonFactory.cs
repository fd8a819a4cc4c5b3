/*
 * Shares one SOAP logon per system ID among callers and counts its uses. GetLogon creates and logs
 * on the first time an ID is requested, and every call adds one to the count. Logoff subtracts one
 * and, at zero, removes and disposes the logon, so each GetLogon must be matched by exactly one
 * Logoff. Both use a single lock over the two static maps, which always hold the same keys.
 */
using System.Collections.Generic;
using System.Threading;

using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.DTO;

using SageCRM.SOAP;

namespace Pelrobex.Connectors.SageCRM
{
    class SOAPLogonFactory
	{
        static readonly Dictionary<string, SOAPLogon> _logons = new Dictionary<string, SOAPLogon>();
        static readonly Dictionary<string, int> _logonCount = new Dictionary<string, int>();

        static readonly object lockObj = new object();

        public static SOAPLogon GetLogon(SystemConnectorDTO system)
        {
            var systemId = system.SystemId;

            TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - Entering Lock - " + system.UserId);
            SOAPLogon logon = null;
			lock (lockObj)
			{
                TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - ENTERED Lock - " + system.UserId);

                // Logging on inside the lock makes other callers wait until it finishes; if Logon
                // throws, nothing is added to either map.
                if (!_logons.ContainsKey(systemId))
				{
                    TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - Creating Webservice - " + system.UserId);
                    logon = new SOAPLogon();
					logon.Logon(system);
                    _logons.Add(systemId, logon);
                    _logonCount.Add(systemId, 0);
                    TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - CREATED Logon - " + system.UserId);
				}
                else
                {
                    logon = _logons[systemId];
                }

                _logonCount[systemId] = ++_logonCount[systemId];
                TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - _logonCount - " + _logonCount[systemId]);
            }
            TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - EXIT Lock - " + system.UserId);


            return logon;

        }

        public static void Logoff(SOAPLogon logon)
        {
            // The logon's own SystemId is the key; an ID missing from the map makes the indexer
            // throw KeyNotFoundException.
            var systemId = logon.SystemId;
            TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - Entering Lock");
            lock (lockObj)
            {
                TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - ENTERED Lock");
                _logonCount[systemId] = --_logonCount[systemId];
                // Example: two GetLogon calls leave a count of 2; the first Logoff leaves 1 and
                // keeps the logon, and the second reaches 0 and disposes it.
                if (_logonCount[systemId] == 0)
                {
                    TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - Closing Webservice");
                    _logons.Remove(systemId);
                    _logonCount.Remove(systemId);
                    logon.Dispose();
                    logon = null;
                }
            }
            TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - EXIT Lock");
        }
        
        internal static bool AllLogonsClosed()
        {
            lock (lockObj)
            {
                return _logons.Count == 0;
            }
        }

        ~SOAPLogonFactory()
		{
            // Any logons still held are logged off without being disposed or removed from the
            // maps.
            foreach (var key in _logons.Keys)
			{
                var logon = _logons[key];
                logon.Logoff();
            }
		}

	}
}
