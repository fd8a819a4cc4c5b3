/*
 * Entity for a stored integration: descriptive fields, a running instance counter, pause and
 * last-run state, and a set of security entries. The constructor fills not-null defaults. Each
 * assignment of the inner security set rebuilds the public IntegrationSecurity wrapper around it.
 */
using NHibernate;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Reflection;

namespace Pelrobex.Data.Repository.Integration
{
  public class IntegrationInstance : DomainObject
  {
    private ISet<IntegrationSecurity> _internalIntegrationSecurity;

    public IntegrationInstance()
    {
      Initialise();
      InternalIntegrationSecurity = new HashSet<IntegrationSecurity>();
      SetProxiedCollections();
    }

    #region Public Properties
    public virtual string IntegrationId { get; set; }
    public virtual string Description { get; set; }
    public virtual long NextInstance { get; set; }
    public virtual string ConfigurationFile { get; set; }
    public virtual bool IsPaused { get; set; }
    public virtual DateTime LastRunDate { get; set; }
    public virtual int MaxInstances { get; set; }
    public virtual ParentReferencingSet<IntegrationSecurity> IntegrationSecurity { get; set; }

    #endregion

    #region Proxied Collections
    protected internal virtual ISet<IntegrationSecurity> InternalIntegrationSecurity
    {
      get { return _internalIntegrationSecurity; }
      // NHibernate assigns this mapped member when loading, and rebuilding the wrapper here keeps
      // IntegrationSecurity on the loaded set instead of the constructor's empty one.
      set { _internalIntegrationSecurity = value; SetProxiedCollections(); }
    }

    private void SetProxiedCollections()
    {
      IntegrationSecurity = new ParentReferencingSet<IntegrationSecurity>(_internalIntegrationSecurity, this, nameof(IntegrationInstance));
    }

    #endregion

    #region Overrides

    protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
    {
      // These are the same two properties that form the composite key in the mapping.
      return new[] { GetType().GetProperty(nameof(TenantId)), GetType().GetProperty(nameof(IntegrationId)) };
    }

    #endregion

    #region Initialisation
    private void Initialise()
    {
      Description = string.Empty;
      NextInstance = 0;
      ConfigurationFile = string.Empty;
      IsPaused = false;
      // SqlDateTime.MinValue is used rather than DateTime.MinValue, which lies below the range
      // that the SQL Server datetime type accepts.
      LastRunDate = SqlDateTime.MinValue.Value;
      MaxInstances = 0;
    }

    #endregion
  }
}
