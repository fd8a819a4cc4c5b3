namespace Pelrobex.Connectors.Sage50
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Provides a safe sage50 logon wrapper
  /// </summary>
  internal class Sage50Logon : IDisposable
  {
    private string _dataPath;
    private interop.sage50.SDOEngine _engine;
    private bool _isConnected;
    private interop.sage50.WorkSpace _workspace;

    public interop.sage50.WorkSpace Application
    {
      get
      {
        return _workspace;
      }
    }

    /// <summary>
    /// Opens and connects to the Sage50 dll
    /// </summary>
    /// <param name="system">System datatype containing relevant login information</param>
    public void Logon(Utils.DTO.SystemConnectorDTO system)
    {
      try
      {
        _engine = new interop.sage50.SDOEngineClass();
        // The workspace is added under the company name, and UI is turned off so SDO does not show
        // dialogs during an unattended connection.
        _workspace = (interop.sage50.WorkSpace)_engine.Workspaces.Add(system.Company);
        _workspace.UI = false;

        // The connection string arrives decrypted and holds the data path that Connect uses.
        _dataPath = system.ConnectionString;
        ((interop.sage50.IWorkSpace)_workspace).Connect(_dataPath, system.UserId, system.Password, GenerateUniqueWorkstationId());
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Closes the connection to the Sage50 workspace dll
    /// </summary>
    public void Close()
    {
      // Ensure Sage50 is closed
      if (_workspace != null)
      {
        // Disconnect runs before the final release so the SDO session is closed while the object
        // still exists.
        _workspace.Disconnect();
        if (Marshal.IsComObject(_workspace))
          Marshal.FinalReleaseComObject(_workspace);
        _workspace = null;
      }

      // Ensure Sage50 is closed
      if (_engine != null)
      {
        if (Marshal.IsComObject(_engine))
          Marshal.FinalReleaseComObject(_engine);
        _engine = null;
      }
    }

    /// <summary>
    /// Checks if the Logon entity is connected to the selected company
    /// </summary>
    /// <param name="system">System connection entity</param>
    public void CheckCompany(Utils.DTO.SystemConnectorDTO system)
    {
      bool openedCompany = false;

      try
      {
        // Logging on and off proves the credentials and company are valid; a connection opened
        // here is always closed in the finally, even after a failure.
        if (!_isConnected)
        {
          Logon(system);
          openedCompany = true;
        }
      }
      finally
      {
        if (openedCompany)
        {
          Close();
        }
      }
    }

    private interop.sage50.Company GetCompany(string companyId)
    {
      interop.sage50.Companies companies = new interop.sage50.CompaniesClass();

      dynamic entry = companies.MoveFirst();

      // i is never incremented, so the loop only ends when MoveNext returns null.
      for (int i = 1, count = companies.Count; entry != null && i <= count; )
      {
        if (entry.Name == companyId)
        {
          return entry;
        }

        entry = companies.MoveNext();
      }

      return null;
    }

    /// <summary>
    /// Generates a unique workstation id for the sage50 connection. host * computer name.
    /// </summary>
    /// <returns>Unique string used to identify the workstation</returns>
    private string GenerateUniqueWorkstationId()
    {
      // The machine name serves as the workstation id, so two connections from one machine share
      // the same id.
      return Environment.MachineName;
    }

    #region IDisposable implementation

    ~Sage50Logon()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Close();
      }
    }

    #endregion IDisposable implementation
  }
}
