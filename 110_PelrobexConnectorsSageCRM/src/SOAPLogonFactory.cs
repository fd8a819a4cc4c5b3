/*
 * Shares one SOAPLogon per system id among its callers and keeps a count of the holders. GetLogon
 * creates and logs on only on the first request for a system and otherwise returns the stored
 * logon. Each GetLogon has to be paired with a Logoff, which disposes the logon and forgets the
 * system once the count reaches zero. GetLogon, Logoff and AllLogonsClosed all work on the two
 * static dictionaries under one lock.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils.Logging;

namespace Pelrobex.Connectors.SageCRM
{
	//--------------------------------------------------
	// SOAPLogonFactory
	//
	// Only allows one connection the Logon webservice to be created per system.
	//--------------------------------------------------

	class SOAPLogonFactory
	{
		private static readonly Dictionary<string, SOAPLogon> _logons = new Dictionary<string, SOAPLogon>();
		private static readonly Dictionary<string, int> _logonCount = new Dictionary<string, int>();
		private static readonly Object lockObj = new object();

		public static SOAPLogon GetLogon(Utils.DTO.SystemConnectorDTO system)
		{
			// The key is the system id alone, so callers with the same system id share one logon
			// whatever their user.
			string key = system.SystemId;

			TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - Entering Lock - " + system.UserId);
			SOAPLogon logon = null;
			lock (lockObj)
			{
				TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - ENTERED Lock - " + system.UserId);
				if (!_logons.ContainsKey(key))
				{
					TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - Creating Webservice - " + system.UserId);
					logon = new SOAPLogon();
					// If Logon throws, nothing is stored and no count is added, so the next call
					// tries again.
					logon.Logon(system);
					_logons.Add(key, logon);
					_logonCount.Add(key, 0);
					TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - CREATED Logon - " + system.UserId);
				}
				else
				{
					logon = _logons[key];
				}
				// For example, the third caller for a system leaves the count at 3.
				_logonCount[key] = ++_logonCount[key];
				TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - _logonCount - " + _logonCount[key]);
			}
			TraceWriter.WriteTrace("SOAPLogonFactory - GetLogonSOAP - EXIT Lock - " + system.UserId);
			return logon;
		}

		/// <summary>
		/// A logon whose system is not tracked is ignored. With a count of 2, Logoff leaves the
		/// count at 1 and the logon open; with a count of 1, it removes both entries and disposes
		/// the logon.
		/// </summary>
		public static void Logoff(SOAPLogon logon)
		{
			if (logon == null)
				return;

			string key = logon.SystemId;

			TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - Entering Lock");
			lock (lockObj)
			{
				TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - ENTERED Lock");
				if (!_logonCount.ContainsKey(key))
				{
					TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - Logon Count not found");
					return;
				}
				_logonCount[key] = --_logonCount[key];
				if (_logonCount[key] == 0)
				{
					TraceWriter.WriteTrace("SOAPLogonFactory - Logoff - Closing Webservice");
					_logons.Remove(key);
					_logonCount.Remove(key);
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
				return (_logons.Count == 0);
			}
		}



		//--------------------------------------------------
		// ~SOAPLogonFactory
		//
		// Destructor, ensures that Logoff is called for each logon on GC.
		//--------------------------------------------------

		~SOAPLogonFactory()
		{
			foreach (string key in _logons.Keys)
			{
				_logons[key].Logoff();
			}
		}
	}
}
