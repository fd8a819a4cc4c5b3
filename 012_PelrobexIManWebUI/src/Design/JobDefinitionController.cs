/*
 * Serves the designer client under api/jobdefinition: it lists integrations, loads, creates,
 * saves, closes and deletes them, and edits the security assignments and transforms of the one
 * integration that is currently loaded. Every endpoint shares the single loaded state kept by the
 * loaded-job-definition manager. Load and add fill that state through GenerateJobDefinitionModel,
 * the edit endpoints change it in place, and close and delete clear it. Load and add use a
 * two-step handshake: while the request leaves the open type or save option undefined and there is
 * pending work, they return only flags, and the client calls again with the user's choices.
 * Storage goes through the job definition loader, and integration lookups go through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using MediatR;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Lic;
using Pelrobex.InternalServices.Integration.Design;
using JobDefinitionOpenFileType = Pelrobex.Resources.JobDefinitionOpenFileType;

namespace Pelrobex.IManWebUI.Design
{
  [RoutePrefix("api/jobdefinition")]
  public class JobDefinitionController : ApiController
  {
    /// <summary>
    /// Limit that GetIntegrations uses when there is no license or it is not activated;
    /// AddIntegration enforces no job count in that case.
    /// </summary>
    private const int MAX_INTEGRATIONS_FOR_TRIAL = 999;
    private readonly IMediator _mediator;
    private readonly ILoadedJobDefinitionManager _loadedJobDefinitionManager;
    private readonly IJobDefinitionLoader _jobDefinitionLoader;
    private readonly IMetaDataClient _metaDataClient;
    private readonly LicenseProvider _licenseProvider;

    public JobDefinitionController(IMediator mediator, ILoadedJobDefinitionManager loadedJobDefinitionManager,
      IJobDefinitionLoader jobDefinitionLoader, IMetaDataClient metaDataClient, LicenseProvider licenseProvider)
    {
      _mediator = mediator;
      _loadedJobDefinitionManager = loadedJobDefinitionManager;
      _jobDefinitionLoader = jobDefinitionLoader;
      _metaDataClient = metaDataClient;
      _licenseProvider = licenseProvider;
    }

    [HttpGet]
    [Route("integrationList")]
    public async Task<IEnumerable<IntegrationEssenceDto>> GetIntegrations()
    {
      // With a null license or an inactive one the limit is 999; with an activated license whose
      // restrictor allows, say, 5 jobs, 5 is passed to the request.
      var jobLimit = _licenseProvider.License == null || !_licenseProvider.IsActivated ? MAX_INTEGRATIONS_FOR_TRIAL : _licenseProvider.Restrictor.MaxJobs;
      return await _mediator.Send(new GetAllIntegrationEssencesRequest(jobLimit));
    }

    [HttpGet]
    [Route("getLoadedIntegration")]
    public async Task<JobDefinitionModel> GetLoadedIntegration()
    {
      try
      {
        // With nothing loaded the client still gets a model carrying only the palette, so the
        // designer can show its tool list.
        if (_loadedJobDefinitionManager.GetLoadedState().JobDefinition == null)
        {
          return await Task.FromResult(new JobDefinitionModel()
          {
            DiagramModel = new DiagramModel()
            {
              PaletteModel = PaletteModelMapper.GenerateModel(_metaDataClient)
            }
          });
        }

        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var model = JobDefinitionModelMapper.Build(jobDef);
        // ToList copies the state's list, so the returned model holds its own list rather than the
        // state's.
        model.IntegrationSecurities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities.ToList();
        model.DiagramModel = new DiagramModel()
        {
          PaletteModel = PaletteModelMapper.GenerateModel(_metaDataClient),
          Model = JobDefinitionPaletteModelTransformer.ToClientModel(jobDef)
        };
        return model;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    [HttpGet]
    [Route("hasChanges")]
    public async Task<HasChangesResult> GetHasChanges()
    {
      var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
      // True only when a definition is loaded and it has an autosaved copy or IsModified reports
      // changes; when an autosave exists, IsModified is not awaited.
      return new HasChangesResult() { HasChanges = jobDef != null && (_jobDefinitionLoader.HasAutosavedVersion(jobDef.JobId) || await _jobDefinitionLoader.IsModified(jobDef)) };
    }

    [HttpPost]
    [Route("loadIntegration")]
    public async Task<LoadIntegrationResult> LoadIntegration([FromBody] LoadIntegrationRequest request)
    {
      // A null request or a blank id throws before any loaded state is read or changed.
      ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.IntegrationId), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

      var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
      // First phase of the handshake: undefined choices mean the client has not yet asked the user
      // what to do.
      if (request.OpenFileType == JobDefinitionOpenFileType.Undefined || request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Undefined)
      {
        var result = new LoadIntegrationResult()
        {
          LoadedIntegrationHasAutosaved = jobDef != null && (_jobDefinitionLoader.HasAutosavedVersion(jobDef.JobId) || await _jobDefinitionLoader.IsModified(jobDef)),
          RequestedIntegrationHasAutosaved = _jobDefinitionLoader.HasAutosavedVersion(request.IntegrationId)
        };
        // Returns only the flags and loads nothing; when both flags are false the call falls
        // through and loads even though the choices are undefined.
        if (result.LoadedIntegrationHasAutosaved || result.RequestedIntegrationHasAutosaved)
        {
          return result;
        }
      }

      // Only a modified loaded definition is handled here, and by then the options are defined,
      // because a modified one with undefined options already returned above. An unmodified one is
      // simply replaced later by GenerateJobDefinitionModel.
      if (jobDef != null && await _jobDefinitionLoader.IsModified(jobDef))
      {
        if (request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Discard)
        {
          // Discard drops the autosaved copy and does not write the pending edits.
          _jobDefinitionLoader.CancelAutosavedVersion(jobDef.JobId);
        }
        else if (request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Save)
        {
          await _jobDefinitionLoader.SaveDefinition(jobDef, _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities);
        }
        else if (request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.KeepAutosaved)
        {
          await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        }

        // Cleared after any of the three options, so the old definition is no longer the loaded
        // one when the new one opens.
        _loadedJobDefinitionManager.ClearLoadedState();
      }

      try
      {
        // Fetches the stored integration instance; its IntegrationSecurity list later seeds the
        // loaded state's securities.
        var integrationInstance = await _mediator.Send(new GetByIdRequest(request.IntegrationId, true));

        // The inner try lets IntegrationHasAutoSavedException become a flag result before the
        // outer catch can wrap it as a load failure.
        try
        {
          // Converts between two enums named JobDefinitionOpenFileType in different namespaces;
          // the cast works by underlying value, so both must keep matching values.
          var openedJobDefinition = await _jobDefinitionLoader.OpenJobDefinition(integrationInstance, (Pelrobex.JobDefinition.JobDefinitionOpenFileType)request.OpenFileType);
          // Errors found while opening do not fail the call; their messages go back in Messages,
          // and the opened definition becomes the loaded state.
          return new LoadIntegrationResult()
          {
            JobDefinitionModel = GenerateJobDefinitionModel(openedJobDefinition, integrationInstance),
            LoadedIntegrationHasAutosaved = false,
            RequestedIntegrationHasAutosaved = false,
            Messages = openedJobDefinition.Errors.Select(e => e.Message).ToList()
          };
        }
        catch (IntegrationHasAutoSavedException)
        {
          // The requested integration has an autosaved copy, so the client must ask again which
          // version to open.
          return new LoadIntegrationResult()
          {
            RequestedIntegrationHasAutosaved = true
          };
        }
      }
      catch (Exception ex)
      {
        // Any other failure is wrapped with the integration id, a line break and the inner
        // message, keeping the inner exception.
        throw new CouldNotLoadJobDefinitionException(string.Format(Exceptions.JOB_LOAD_ERR, request.IntegrationId, Environment.NewLine, ex.Message), ex);
      }
    }

    [HttpPost]
    [Route("addIntegration")]
    public async Task<AddIntegrationResult> AddIntegration([FromBody] AddIntegrationRequest request)
    {
      ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.NewIntegrationId), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

      // Example: MaxJobs 10 with 10 jobs stored gives 10 > 10 false, so
      // LicenseRestrictionException is thrown and nothing is created.
      if (_licenseProvider.IsActivated)
      {
        var maxLicensedJobs = _licenseProvider.Restrictor.MaxJobs;
        var currentJobCount = await _jobDefinitionLoader.JobCount();
        ExceptionExtensions.Check<LicenseRestrictionException>(maxLicensedJobs > currentJobCount, string.Format(LicRsrc.LICENSE_RESTRICTION_MAX_JOB_CNT_EXCEEDED, currentJobCount, maxLicensedJobs));
      }

      // The duplicate check runs before the handshake, so it is repeated on the client's second
      // call as well.
      ExceptionExtensions.Check<JobDefinitionAlreadyExistsException>(!await _jobDefinitionLoader.JobExists(request.NewIntegrationId), string.Format(Exceptions.JOB_ADD_ALREADY_EXISTS, request.NewIntegrationId));      

      var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
      // Same two-phase handshake as LoadIntegration, here for the new id.
      if (request.OpenFileType == JobDefinitionOpenFileType.Undefined || request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Undefined)
      {
        var result = new AddIntegrationResult()
        {
          LoadedIntegrationHasAutosaved = jobDef != null && (_jobDefinitionLoader.HasAutosavedVersion(jobDef.JobId) || await _jobDefinitionLoader.IsModified(jobDef)),
          RequestedIntegrationHasAutosaved = _jobDefinitionLoader.HasAutosavedVersion(request.NewIntegrationId)
        };
        if (result.LoadedIntegrationHasAutosaved || result.RequestedIntegrationHasAutosaved)
        {
          return result;
        }
      }

      if (jobDef != null && await _jobDefinitionLoader.IsModified(jobDef))
      {
        if (request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Discard)
        {
          _jobDefinitionLoader.CancelAutosavedVersion(jobDef.JobId);
        }
        else if (request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Save)
        {
          await _jobDefinitionLoader.SaveDefinition(jobDef, _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities);
        }
        else if (request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.KeepAutosaved)
        {
          await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        }

        _loadedJobDefinitionManager.ClearLoadedState();
      }

      try
      {
        // The new definition holds only its JobId. It is saved at once with null securities, so it
        // exists in storage before it is loaded.
        var jobDefinition = new JobDefinition.JobDefinition()
        {
          JobId = request.NewIntegrationId
        };
        await _jobDefinitionLoader.SaveDefinition(jobDefinition, null);

        // No instance is passed, so the loaded state's securities are left empty for the new
        // integration.
        return new AddIntegrationResult()
        {
          JobDefinitionModel = GenerateJobDefinitionModel(jobDefinition),
          LoadedIntegrationHasAutosaved = false,
          RequestedIntegrationHasAutosaved = false,
          Messages = jobDefinition.Errors.Select(e => e.Message).ToList()
        };
      }
      catch (Exception ex)
      {
        throw new CouldNotAddJobDefinitionException(string.Format(Exceptions.JOB_ADD_ERR, request.NewIntegrationId,
          Environment.NewLine,
          ex.Message), ex);
      }
    }

    [HttpPost]
    [Route("updateIntegrationSecurity")]
    public async Task<UpdateIntegrationSecuritiesResult> UpdateIntegrationSecurity([FromBody] UpdateIntegrationSecuritiesRequest request)
    {
      // Edits the loaded state's list in place; nothing is stored until a later save or close with
      // SaveType Saved.
      var securities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities;
      // The role enum is compared by its integer value against RoleId.
      var securityRoleId = (int) request.SecurityRole;
      // Drops this role's entries for users not in the new list; a null AssignedUsers removes
      // every entry for the role.
      securities.RemoveAll((IntegrationSecurityDto item) =>
          item.RoleId == securityRoleId 
          && (request.AssignedUsers == null || !request.AssignedUsers.Contains(item.UserId)));

      // Adds missing pairs. Any checks the list as it grows, so a user named twice in the request
      // is added once. Example: the role holds a and b, the request is [b, c], so a is removed, b
      // is kept and c is added with an empty ApplicationId.
      foreach (var assignedUser in request.AssignedUsers ?? new string[0])
      {
        var alreadyExists = securities.Any((IntegrationSecurityDto x) => x.RoleId == securityRoleId && x.UserId == assignedUser);
        if (!alreadyExists)
        {
          securities.Add(new IntegrationSecurityDto()
          {
            RoleId = securityRoleId,
            ApplicationId = string.Empty,
            UserId = assignedUser
          });
        }
      }

      // Returns the state's own list, not a copy.
      return await Task.FromResult(new UpdateIntegrationSecuritiesResult()
      {
        IntegrationSecurities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities
      });
    }

    [HttpPost]
    [Route("deleteIntegration")]
    public async Task<DeleteIntegrationResult> DeleteIntegration([FromBody] DeleteIntegrationRequest request)
    {
      ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.IntegrationId), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

      // Ordinal, case-sensitive comparison: only the exact text DELETE confirms the deletion.
      if (request.AreYouSure != "DELETE")
      {
        throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_INVALID_CONFIRM, request.IntegrationId));
      }
      try
      {
        // Order: the job's presenter is closed first, then the definition is deleted, then the
        // loaded state is cleared, whichever integration was loaded.
        await _metaDataClient.ClosePresenterByJob(request.IntegrationId);
        await _jobDefinitionLoader.DeleteDefinition(request.IntegrationId);
        _loadedJobDefinitionManager.ClearLoadedState();
        return new DeleteIntegrationResult() { Success = true };
      }
      catch (Exception ex)
      {
        throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_ERR, request.IntegrationId,
          Environment.NewLine,
          ex.Message), ex);
      }
    }

    [HttpPost]
    [Route("saveIntegration")]
    public async Task<SaveIntegrationResult> SaveIntegration([FromBody] SaveIntegrationRequest request)
    {
      ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.JobDefinitionModel?.IntegrationId), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

      try
      {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        // Merges the client model into the loaded definition and keeps the result for saving.
        jobDef = JobDefinitionModelMapper.Build(request.JobDefinitionModel, jobDef);
        // Autosaved writes only the autosave copy and Saved writes the definition with the loaded
        // securities. Any other SaveType stores nothing but still reports Success.
        if (request.SaveType == JobDefinitionOpenFileType.Autosaved)
        {
          await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        }
        if (request.SaveType == JobDefinitionOpenFileType.Saved)
        {
          var securities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities;
          await _jobDefinitionLoader.SaveDefinition(jobDef, securities);
        }
        return new SaveIntegrationResult() { Success = true };
      }
      catch (Exception ex)
      {
        throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_ERR, request.JobDefinitionModel.IntegrationId,
          Environment.NewLine,
          ex.Message), ex);
      }
    }

    [HttpPost]
    [Route("closeIntegration")]
    public async Task<CloseIntegrationResult> CloseIntegration([FromBody] CloseIntegrationRequest request)
    {
      ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.JobDefinitionModel?.IntegrationId), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

      try
      {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        // The client model is merged into the loaded definition before it is saved, exactly as in
        // SaveIntegration.
        jobDef = JobDefinitionModelMapper.Build(request.JobDefinitionModel, jobDef);
        if (request.SaveType == JobDefinitionOpenFileType.Autosaved)
        {
          await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        }
        else if (request.SaveType == JobDefinitionOpenFileType.Saved)
        {
          await _jobDefinitionLoader.SaveDefinition(jobDef, _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities);
        }
        // Cleared after saving; with a SaveType that is neither Autosaved nor Saved, the edits are
        // dropped without being stored.
        _loadedJobDefinitionManager.ClearLoadedState();
        return new CloseIntegrationResult() { OK = true };
      }
      catch (Exception ex)
      {
        throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_ERR, request.JobDefinitionModel.IntegrationId,
          Environment.NewLine,
          ex.Message), ex);
      }
    }

    [HttpPost]
    [Route("updateTransformId")]
    public async Task<UpdateTransformResult> UpdateTransformId([FromBody] UpdateTransformIdRequest request)
    {
      // Acts on the loaded definition; the new transform id is written to the autosave copy at
      // once, not to the saved definition.
      var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
      GetCheckTransformByHash(jobDef, request.TransformHash).TransformId = request.NewTransformId;
      await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

      return new UpdateTransformResult() { OK = true };
    }

    [HttpPost]
    [Route("updateComment")]
    public async Task<UpdateTransformResult> UpdateComment([FromBody] UpdateTransformCommentRequest request)
    {
      var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
      // Stores the comment as the transform's description option, then autosaves the whole loaded
      // definition.
      GetCheckTransformByHash(jobDef, request.TransformHash).Options.SetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION, request.Comment, false);
      await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

      return new UpdateTransformResult() { OK = true };
    }

    /// <summary>
    /// Throws ArgumentException naming the hash when the loaded definition has no such transform,
    /// so callers always get an existing transform to change.
    /// </summary>
    private TransformDefinition GetCheckTransformByHash(JobDefinition.JobDefinition jobDef, string transformHash)
    {
      ExceptionExtensions.Check<ArgumentException>(jobDef.HasTransformByHash(transformHash), string.Format(Exceptions.CUSTOM_RDR_INVALID_TFM_HASH, string.Empty, transformHash));
      return jobDef.TransformDefinitionByHash(transformHash);
    }

    /// <summary>
    /// Makes the given definition the loaded one and replaces the securities with the instance's
    /// list, or leaves them empty when there is none. It then builds the client model with a copy
    /// of those securities and a diagram of palette plus definition. It overwrites the state, so
    /// callers settle the previous definition first.
    /// </summary>
    private JobDefinitionModel GenerateJobDefinitionModel(JobDefinition.JobDefinition jobDefinition,
      IntegrationInstanceDto integrationInstance = null)
    {
      var state = _loadedJobDefinitionManager.GetLoadedState();
      state.JobDefinition = jobDefinition;
      state.IntegrationSecurities.Clear();
      if (integrationInstance?.IntegrationSecurity != null)
      {
        state.IntegrationSecurities.AddRange(integrationInstance.IntegrationSecurity);
      }
      var jobDefinitionModel = JobDefinitionModelMapper.Build(jobDefinition);
      jobDefinitionModel.IntegrationSecurities = state.IntegrationSecurities.ToList();
      jobDefinitionModel.DiagramModel = new DiagramModel()
      {
        PaletteModel = PaletteModelMapper.GenerateModel(_metaDataClient),
        Model = JobDefinitionPaletteModelTransformer.ToClientModel(jobDefinition)
      };
      return jobDefinitionModel;
    }
  }
}
