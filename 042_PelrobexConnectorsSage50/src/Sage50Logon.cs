/*
 * Owns the Sage 50 SDO engine and the workspace connected to one company's data. Logon creates the
 * engine, adds a workspace named after the company with its UI turned off, and decrypts the stored
 * connection string to get the data path. It then connects with the user's credentials and the
 * machine name as workstation id, and Application exposes the connected workspace. Close
 * disconnects, fully releases both COM objects and nulls them, so calling it again does nothing.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Connections;
using Pelrobex.Utils.DTO;

using interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
	internal class Sage50Logon : IDisposable
	{
		public Sage50Logon()
		{
		}

		public WorkSpace Application
		{
			get
			{
				return _workspace;
			}
		}

		public void Logon(SystemConnectorDTO system)
		{
			try
			{
				_engine = new SDOEngine();
				_workspace = (WorkSpace)_engine.Workspaces.Add(system.Company);

				_workspace.UI = false;

				_dataPath = Encryption.DecryptString(system.ConnectionString, string.Empty);

				_workspace.Connect(_dataPath, system.UserId, system.Password, GenerateUniqueWorkstationId());
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void Close()
		{
			if (_workspace != null)
			{
				_workspace.Disconnect();
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this._workspace);
				this._workspace = null;
			}

			if (_engine != null)
			{
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this._engine);
				this._engine = null;
			}
		}

		/// <summary>
		/// When not flagged as connected, logs on and then closes again in finally, so a successful
		/// logon is released straight away and a failed one surfaces as an exception.
		/// </summary>
		public void CheckCompany(SystemConnectorDTO system)
		{
			bool logonFlag = false;

			try
			{
				if (!this._isConnected)
				{
					this.Logon(system);
					logonFlag = true;
				}
			}
			finally
			{
				if (logonFlag)
					this.Close();
			}
		}
		#region private functions

		/// <summary>
		/// The machine name serves as the workstation id, so every connection from the same machine
		/// presents the same id.
		/// </summary>
		private string GenerateUniqueWorkstationId()
		{
			return System.Environment.MachineName;
		}
		#endregion
		#region  IDispose Support
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			Close();
		}

		~Sage50Logon()
		{
			Dispose(false);
		}
		#endregion

		#region private member variables
		private string _dataPath;
		private SDOEngine _engine;
		private bool _isConnected;
		private WorkSpace _workspace;
		#endregion
	}

}
