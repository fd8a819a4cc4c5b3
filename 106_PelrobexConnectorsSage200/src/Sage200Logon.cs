using System;
using Pelrobex.Utils.DTO;
using Sage.Accounting;

namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Encapsulates the login process for Sage.
	/// </summary>
	internal class Sage200Logon : IDisposable
	{
		private Application _application;

		private bool _isConnected;

		/// <summary>
		/// One lock for every instance, so Logon and Disconnect from different instances never
		/// overlap.
		/// </summary>
		private static readonly object _syncLock = new object();

		#region Constructors

		/// <summary>
		/// Instantiates the Sage Login.
		/// </summary>
		public Sage200Logon()
		{
			_application = new Application();
		}

		#endregion

		#region Public properties.

		public Application Application
		{
			get { return _application; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Logs on to Sage 200.
		/// </summary>
		public void Logon(SystemConnectorDTO system)
		{
			// Connect must come first, because the company list is only read once the application
			// is connected. A missing company throws after the connection is already open, and it
			// stays open until Close.
			try
			{
				lock (_syncLock)
				{
					Connect(system);
					_application.ActiveCompany = GetCompany(system.Company);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Closes the application.
		/// </summary>
		public void Close()
		{
			if (_application != null)
			{
				Disconnect();
				_application.Dispose();
				_application = null;
			}
		}

		/// <summary>
		/// Leaves the connection as it was found. It disconnects afterwards only if this call made
		/// the connection.
		/// </summary>
		public void CheckCompany(SystemConnectorDTO system)
		{
			bool auditConnect = false;

			try
			{
				if (!_isConnected)
				{
					Connect(system);
					auditConnect = true;
				}

				CheckCompanyInternal(system.Company);
			}
			finally
			{
				if (auditConnect)
				{
					Disconnect();
				}
			}
		}

		private void CheckCompanyInternal(string companyId)
		{
			// Companies are matched by exact, case-sensitive Name, not by an id.
			foreach (Company company in _application.Companies)
			{
				if (company.Name == companyId)
				{
					return;
				}
			}
			throw new Sage200ImportException(
				string.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Connects to the Accounting application.
		/// </summary>
		private void Connect(SystemConnectorDTO system)
		{
			// The flag makes repeated calls harmless. Once connected, later calls ignore any
			// different user or password.
			if (!_isConnected)
			{
				_application.Connect(system.UserId, system.Password);
				_isConnected = true;
			}
		}

		/// <summary>
		/// Disconnects from the back office application.
		/// </summary>
		private void Disconnect()
		{
			lock (_syncLock)
			{
				if (_isConnected)
				{
					_application.Disconnect();
					_isConnected = false;
				}
			}
		}

		/// <summary>
		/// Retrieves the company for the given company Id.
		/// </summary>
		private Company GetCompany(string companyId)
		{
			CheckCompanyInternal(companyId);

			// Set the active company.
			foreach (Company company in _application.Companies)
			{
				if (company.Name == companyId)
				{
					return company;
				}
			}

			// Not reachable, because CheckCompanyInternal has already thrown when no company name
			// matches.
			return null; // Will never reach here.
		}

		#endregion

		#region IDisposable Members

		~Sage200Logon()
		{
			// Call the shared cleanup routine.
			Dispose(false);
		}


		/// <summary>
		/// Close runs here and again in Dispose(true). The second run does nothing because
		/// _application is then null.
		/// </summary>
		public void Dispose()
		{
			// Call the shared cleanup routine.
			Close();
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The finalizer passes false, so Sage objects are never touched from the finalizer
			// thread.
			if (disposing)
			{
				Close();
			}
		}
		#endregion
	}
}
