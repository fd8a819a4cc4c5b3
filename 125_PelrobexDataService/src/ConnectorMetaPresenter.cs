/*
 * Exposes the static MetaPresenterFactory, which holds presenters keyed by job id and hash code,
 * as role-checked WCF operations. A caller first loads a presenter with CreateMetaPresenter or
 * CreateWriterPresenter, then queries or changes it by the same job id and hash code. It releases
 * it with CloseMetaPresenter, or releases all of a job's presenters with ClosePresentersByJob. The
 * presenters live in the factory, not in this class, so separate service instances see the same
 * ones. Apart from GetLoadedInstance, exceptions raised inside an operation are traced under the
 * job id and rethrown.
 */
using System;
using System.Collections.Generic;

using System.ServiceModel;
using Pelrobex.Connectors;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Connectors.Service;
using System.Security.Permissions;
using Pelrobex.JobDefinition;

namespace Pelrobex.DataService
{
  /// <summary>
  /// Service which loads and manages connector meta presenters per job, exposing their imports, views and field descriptions.
  /// </summary>
  public class ConnectorMetaPresenter : IConnectorMetaPresenter, Pelrobex.Connectors.Service.IConnectorMetaPresenter
  {
    private const string REPO_SVC_PATH = "ConnectorMetaPresenter";

    /// <summary>
    /// The constructor is internal; in this code ConnectorMetaPresenterContainer is what creates
    /// instances for WCF.
    /// </summary>
    internal ConnectorMetaPresenter()
    {
      Tracer.SetupTrace();
    }

    /// <summary>
    /// LoadLanguage runs before Instance is read, so the returned factory carries the requested
    /// language. Unlike the other operations, this one has no trace-and-rethrow wrapper.
    /// </summary>
    [OperationBehavior(AutoDisposeParameters = false)]
    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public ConnectorFactoryInstance GetLoadedInstance(string language)
    {
      ConnectorFactory.LoadLanguage(language);
      return ConnectorFactory.Instance;
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void CreateMetaPresenter(string jobId, string hashCode, string systemId, ConnectorEssence connectorType)
    {
      try
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "RelativeSearchPath - IsNull - ", (AppDomain.CurrentDomain.RelativeSearchPath == null).ToString());

        var metaPresenter = MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode);

        // A presenter is reloaded when none is cached for the pair or when the cached one has a
        // different system id; a matching one is kept and nothing happens.
        if (metaPresenter == null || metaPresenter.SystemId != systemId)
        {
          MetaPresenterFactory.LoadMetaDataPresenter(jobId, hashCode, systemId, connectorType);
          Tracer.WriteTrace(jobId, REPO_SVC_PATH, "CreateMetaPresenter", "Success Load Presenter");
        }
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "CreateMetaPresenter", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void CreateWriterPresenter(string jobId, string hashCode, Utils.DTO.SystemConnectorDTO systemConnector, eOutputWriterType writerType)
    {
      try
      {
        // Writer presenters are loaded only when nothing is cached for the pair. Unlike
        // CreateMetaPresenter, the system is not compared, so an existing presenter is reused as
        // it is.
        if (MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode) == null)
        {
          MetaPresenterFactory.LoadMetaDataPresenter(jobId, hashCode, systemConnector, writerType);
          Tracer.WriteTrace(jobId, REPO_SVC_PATH, "CreateWriterPresenter", "Success Load Presenter");
        }
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "CreateWriterPresenter", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public Boolean IsPresenterLoaded(string jobId, string hashCode)
    {
      try
      {
        return MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode) != null;
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "IsPresenterLoaded", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public List<SystemImport> GetSupportedImports(string jobId, string hashCode)
    {
      try
      {
        // The lookup is dereferenced directly, so with no presenter loaded for the pair this
        // throws a NullReferenceException, which is traced and rethrown. GetImportType,
        // SetImportType, Views and GetFieldDescriptions behave the same way, so callers load a
        // presenter or check IsPresenterLoaded first.
        return MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode).SupportedImports();
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "GetSupportedImports", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public String GetImportType(String jobId, String hashCode)
    {
      try
      {
        return MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode).ImportType;
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "GetImportType", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void SetImportType(String jobId, String hashCode, String importType)
    {
      try
      {
        // The import type is stored on the cached presenter, so later GetImportType calls for the
        // same pair return it while that presenter stays cached.
        MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode).ImportType = importType;
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "SetImportType", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public List<RecordAttributes> Views(string jobId, string hashCode)
    {
      try
      {
        return MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode).Views();
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "Views", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public RecordAttributes GetFieldDescriptions(String jobId, String hashCode, string viewId)
    {
      try
      {
        return MetaPresenterFactory.GetMetaPresenterByHash(jobId, hashCode).FieldDescriptions(viewId);
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "GetFieldDescriptions", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void CloseMetaPresenter(String jobId, String hashCode)
    {
      // The trace is written before the try, so every close request is logged, even one that then
      // fails.
      Tracer.WriteTrace(jobId, REPO_SVC_PATH, "CloseMetaPresenter", $"{jobId} - {hashCode}");

      try
      {
        MetaPresenterFactory.ClosePresenter(jobId, hashCode);
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "CloseMetaPresenter", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void ClosePresentersByJob(String jobId)
    {
      Tracer.WriteTrace(jobId, REPO_SVC_PATH, "ClosePresentersByJob", jobId);

      try
      {
        MetaPresenterFactory.ClosePresenterByJobId(jobId);
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "ClosePresentersByJob", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void ValidateSettings(string jobId, TransformDefinition transformDefinition, List<ReaderOption> options, string[] optionValues)
    {
      Tracer.WriteTrace(jobId, REPO_SVC_PATH, "ValidateSettings", $"{jobId} - {transformDefinition.HashCode}");

      try
      {
        // With no presenter loaded, the settings are not validated and the call returns without
        // error.
        if (IsPresenterLoaded(jobId, transformDefinition.HashCode))
        {
          MetaPresenterFactory.GetMetaPresenterByHash(jobId, transformDefinition.HashCode).ValidateSettings(transformDefinition, options, optionValues);
        }
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(jobId, REPO_SVC_PATH, "ValidateSettings", ex.ToString());
        throw;
      }
    }
  }
}
