/*
 * Serves the integration designer's web API for listing, opening, creating, saving, closing and
 * deleting integration job definitions. All endpoints work on one shared loaded state: a current
 * definition plus its security list, held by the loaded-definition manager. Opening and adding use
 * two phases. A first call with an undefined open type or save option only reports whether the
 * current definition or the requested one has autosaved or unsaved work. A later call with chosen
 * options then saves, autosaves or discards the current definition and opens or creates the new
 * one. GenerateJobDefinitionModel installs the new definition in the loaded state and builds the
 * client model with palette and diagram.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.JobDefinition;
using System.Linq;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Lic;
using JobDefinitionOpenFileType = Pelrobex.Resources.JobDefinitionOpenFileType;

namespace Pelrobex.InternalServices.Integration.Design;

/// <summary>
/// _loadedJobDefinitionManager and _jobDefinitionLoader are reached through the base controller;
/// the three fields below hold the other injected services.
/// </summary>
[Route("integration-api/jobdefinition")]
public class JobDefinitionController(IMediator mediator, ILoadedJobDefinitionManager loadedJobDefinitionManager, IJobDefinitionLoader jobDefinitionLoader, IMetaDataClient metaDataClient, LicenseProvider licenseProvider) : LoadedDefinitionControllerBase(loadedJobDefinitionManager, jobDefinitionLoader)
{
    /// <summary>
    /// Cap passed to the integration list whenever there is no license object or the license is not
    /// activated.
    /// </summary>
    private const int MAX_INTEGRATIONS_FOR_TRIAL = 999;

    private readonly IMediator _mediator = mediator;
    private readonly IMetaDataClient _metaDataClient = metaDataClient;
    private readonly LicenseProvider _licenseProvider = licenseProvider;

    [HttpGet]
    [Route("integrationList")]
    public async Task<IEnumerable<IntegrationEssenceDto>> GetIntegrations()
    {
        // An activated license supplies its own job limit; for example, an activated license with
        // MaxJobs 5 sends 5 in the request, while a missing or unactivated one sends the trial
        // constant.
        int maxJobCnt = _licenseProvider.License is null || !_licenseProvider.IsActivated ? MAX_INTEGRATIONS_FOR_TRIAL : _licenseProvider.Restrictor.MaxJobs;
        return await _mediator.Send(new GetAllIntegrationEssencesRequest(maxJobCnt));
    }

    [HttpGet]
    [Route("getLoadedIntegration")]
    public async Task<JobDefinitionModel> GetLoadedIntegration()
    {
        // With nothing loaded, the result carries only the palette, with no job fields and no
        // diagram model.
        if (_loadedJobDefinitionManager.GetLoadedState().JobDefinition is null)
        {
            return await Task.FromResult(new JobDefinitionModel()
            {
                DiagramModel = new DiagramModel()
                {
                    PaletteModel = PaletteModelMapper.GenerateModel(_metaDataClient)
                }
            });
        }
        var loadedJob = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

        // The security list attached below is made with ToList, so the returned model gets its own
        // list and edits to it do not touch the loaded state.
        var job = JobDefinitionModelMapper.Build(loadedJob);

        // Attach security details
        job.IntegrationSecurities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities.ToList();

        // The diagram pairs the palette built from metadata with the loaded definition transformed
        // into the client's diagram form.
        job.DiagramModel = new DiagramModel()
        {
            PaletteModel = PaletteModelMapper.GenerateModel(_metaDataClient),
            Model = JobDefinitionPaletteModelTransformer.ToClientModel(loadedJob)
        };

        return job;
    }

    [HttpGet]
    [Route("hasChanges")]
    public async Task<HasChangesResult> GetHasChanges()
    {
        // Nothing loaded means there is nothing that could be lost.
        if (_loadedJobDefinitionManager.GetLoadedState().JobDefinition is null)
            return new HasChangesResult() { HasChanges = false };

        var loadedJob = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

        // An existing autosaved copy short-circuits the OR, so IsModified is awaited only when no
        // autosave exists for the job id.
        var hasAutosaved = _jobDefinitionLoader.HasAutosavedVersion(loadedJob.JobId) || (await _jobDefinitionLoader.IsModified(loadedJob));
        return new HasChangesResult() { HasChanges = hasAutosaved };
    }

    [HttpPost]
    [Route("loadIntegration")]
    public async Task<LoadIntegrationResult> LoadIntegration([FromBody] LoadIntegrationRequest request)
    {
        // The null-conditional lets a missing body reach this guard instead of failing on a null
        // dereference further down.
        ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.IntegrationId), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

        // Phase one runs when the client has not picked both options yet. It returns early only if
        // either flag is true; with nothing loaded and no autosave for the requested id, both
        // flags are false and loading proceeds with the undefined options.
        if (request.OpenFileType == JobDefinitionOpenFileType.Undefined || request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Undefined)
        {
            var loadJobResult = new LoadIntegrationResult
            {
                LoadedIntegrationHasAutosaved = (jobDef is not null && (_jobDefinitionLoader.HasAutosavedVersion(jobDef.JobId) || await _jobDefinitionLoader.IsModified(jobDef))),
                RequestedIntegrationHasAutosaved = _jobDefinitionLoader.HasAutosavedVersion(request.IntegrationId)
            };
            if (loadJobResult.LoadedIntegrationHasAutosaved || loadJobResult.RequestedIntegrationHasAutosaved)
                return loadJobResult;
        }

        //work out if we should leave the current one as is (so nothing to do), save it or discard it
        if (jobDef is not null && await _jobDefinitionLoader.IsModified(jobDef)) //only do an update if the definition actually changed
        {
            // Runs only for a modified loaded definition. Discard cancels its autosave, Save
            // persists it with the loaded securities and KeepAutosaved writes an autosave. With
            // any other option none of these runs, yet the state below is still cleared.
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
            // Clearing here drops the previous definition before the new one is opened; an
            // unmodified definition stays loaded until GenerateJobDefinitionModel overwrites it.
            _loadedJobDefinitionManager.ClearLoadedState();
        }

        try
        {
            // Failures from this lookup fall through to the outer catch and are reported as a load
            // error.
            var integrationInstance = await _mediator.Send(new GetByIdRequest(request.IntegrationId, true));
            try
            {
                // Casting between the two open-type enums converts by underlying numeric value, so
                // their members must stay aligned.
                var definition = await _jobDefinitionLoader.OpenJobDefinition(integrationInstance, (Pelrobex.JobDefinition.JobDefinitionOpenFileType)request.OpenFileType);
                // Definition errors do not fail the load; their messages are returned alongside
                // the model.
                return new LoadIntegrationResult
                {
                    JobDefinitionModel = GenerateJobDefinitionModel(definition, integrationInstance),
                    LoadedIntegrationHasAutosaved = false,
                    RequestedIntegrationHasAutosaved = false,
                    Messages = [.. definition.Errors.Select(e => e.Message)],
                };
            }
            catch (IntegrationHasAutoSavedException)
            {
                // An autosaved copy found while opening yields a result with only the requested
                // flag set and no model; if the previous definition was modified, the loaded state
                // is already cleared by this point.
                return new LoadIntegrationResult
                {
                    RequestedIntegrationHasAutosaved = true
                };
            }
        }
        catch (Exception ex)
        {
            // The inner try handles the autosave exception, so only other failures reach here;
            // they are rewrapped with the integration id, a newline and the original message, and
            // the original is kept as the inner exception.
            throw new CouldNotLoadJobDefinitionException(string.Format(Exceptions.JOB_LOAD_ERR, request.IntegrationId, System.Environment.NewLine, ex.Message), ex);
        }
    }

    [HttpPost]
    [Route("addIntegration")]
    public async Task<AddIntegrationResult> AddIntegration([FromBody] AddIntegrationRequest request)
    {
        ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.NewIntegrationId),
            Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

        // The job limit is enforced only for an activated license. With MaxJobs 10, ten existing
        // jobs fail because 10 > 10 is false, while nine pass.
        if (_licenseProvider.IsActivated)
        {
            int maxLicensedJobs = _licenseProvider.Restrictor.MaxJobs;
            int jobs = await _jobDefinitionLoader.JobCount();
            ExceptionExtensions.Check<LicenseRestrictionException>(maxLicensedJobs > jobs,
                string.Format(LicRsrc.LICENSE_RESTRICTION_MAX_JOB_CNT_EXCEEDED, jobs, maxLicensedJobs));
        }

        // allowSave is true when a job with this id already exists, and the check requires it to
        // be false.
        var allowSave = await _jobDefinitionLoader.JobExists(request.NewIntegrationId);
        ExceptionExtensions.Check<JobDefinitionAlreadyExistsException>(!allowSave,
            string.Format(Exceptions.JOB_ADD_ALREADY_EXISTS, request.NewIntegrationId));
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

        // Same two-phase protocol as LoadIntegration; the requested flag here checks for an
        // autosave under the new id.
        if (request.OpenFileType == JobDefinitionOpenFileType.Undefined || request.LoadedIntegrationSaveOption == LoadedIntegrationSaveOption.Undefined)
        {
            var loadJobResult = new AddIntegrationResult
            {
                LoadedIntegrationHasAutosaved = (jobDef is not null && (_jobDefinitionLoader.HasAutosavedVersion(jobDef.JobId) || await _jobDefinitionLoader.IsModified(jobDef))),
                RequestedIntegrationHasAutosaved = _jobDefinitionLoader.HasAutosavedVersion(request.NewIntegrationId)
            };
            if (loadJobResult.LoadedIntegrationHasAutosaved || loadJobResult.RequestedIntegrationHasAutosaved)
                return loadJobResult;
        }

        // work out if we should leave the current one as is (so nothing to do), save it or discard it
        if (jobDef is not null && await _jobDefinitionLoader.IsModified(jobDef))  // only do an update if the definition actually changed
        {
            // Same handling of the current definition as in LoadIntegration before the new one
            // replaces it.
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
            // The new definition has only its id set and is saved at once with null securities, so
            // it exists in storage before the model is built.
            JobDefinition.JobDefinition jobDefinition = new()
            {
                JobId = request.NewIntegrationId,
            };

            await _jobDefinitionLoader.SaveDefinition(jobDefinition, null);
            // No instance is passed, so the loaded security list ends up empty for a new
            // integration.
            return new AddIntegrationResult
            {
                JobDefinitionModel = GenerateJobDefinitionModel(jobDefinition),
                LoadedIntegrationHasAutosaved = false,
                RequestedIntegrationHasAutosaved = false,
                Messages = [.. jobDefinition.Errors.Select(e => e.Message)],
            };
        }
        catch (Exception ex)
        {
            // Any failure during the save or model build is rewrapped with the new id and the
            // original message.
            throw new CouldNotAddJobDefinitionException(string.Format(Exceptions.JOB_ADD_ERR, request.NewIntegrationId, System.Environment.NewLine, ex.Message), ex);
        }
    }

    [HttpPost]
    [Route("updateIntegrationSecurity")]
    public async Task<UpdateIntegrationSecuritiesResult> UpdateIntegrationSecurity([FromBody] UpdateIntegrationSecuritiesRequest request)
    {
        // The loaded security list is edited in place; nothing is persisted until a later save
        // passes these securities to the loader.
        var securities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities;
        var securityRoleId = (int)request.SecurityRole;
        // Only entries for the requested role are touched. A null AssignedUsers removes them all;
        // otherwise users missing from the list are removed. For example, role 2 holding users a
        // and b, with a request of [b, c], loses a and keeps b.
        securities.RemoveAll(item => item.RoleId == securityRoleId && (request.AssignedUsers is null || !request.AssignedUsers.Contains(item.UserId)));
        foreach (var assignedUser in request.AssignedUsers ?? Array.Empty<string>())
        {
            // Repeated users in the request are added once, because Any also sees entries added
            // earlier in this loop; continuing the example, c is added.
            if (!securities.Any(x => x.RoleId == securityRoleId && x.UserId == assignedUser))
            {
                securities.Add(new IntegrationSecurityDto
                {
                    RoleId = securityRoleId,
                    ApplicationId = string.Empty,
                    UserId = assignedUser
                });
            }
        }

        return await Task.FromResult(new UpdateIntegrationSecuritiesResult()
        {
            IntegrationSecurities = _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities
        });
    }

    [HttpPost]
    [Route("deleteIntegration")]
    public async Task<DeleteIntegrationResult> DeleteIntegration([FromBody] DeleteIntegrationRequest request)
    {
        ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.IntegrationId),
            Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

        // The confirmation must equal "DELETE" exactly, since string inequality compares ordinally
        // and is case-sensitive.
        if (request.AreYouSure != "DELETE")
            throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_INVALID_CONFIRM, request.IntegrationId));

        try
        {
            // Presenters for the job are closed before its definition is deleted; the loaded state
            // is then cleared whichever integration it holds.
            await _metaDataClient.ClosePresenterByJob(request.IntegrationId);
            await _jobDefinitionLoader.DeleteDefinition(request.IntegrationId);
            _loadedJobDefinitionManager.ClearLoadedState();
            return new DeleteIntegrationResult() { Success = true };
        }
        catch (Exception ex)
        {
            throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_ERR, request.IntegrationId, System.Environment.NewLine, ex.Message), ex);
        }
    }

    [HttpPost]
    [Route("saveIntegration")]
    public async Task<SaveIntegrationResult> SaveIntegration([FromBody] SaveIntegrationRequest request)
    {
        // Both the model and its IntegrationId must be present.
        ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.JobDefinitionModel?.IntegrationId),
            Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

        try
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            // The client model is mapped onto the loaded definition, which is passed in as the
            // second argument.
            jobDef = JobDefinitionModelMapper.Build(request.JobDefinitionModel, jobDef);
            // Autosaved writes only an autosave and Saved writes a full save with the loaded
            // securities; any other save type writes nothing yet still reports success.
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
            // Failures are rewrapped with the integration id and the original message, keeping the
            // original as the inner exception.
            throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_ERR, request.JobDefinitionModel.IntegrationId, System.Environment.NewLine, ex.Message), ex);
        }
    }

    [HttpPost]
    [Route("closeIntegration")]
    public async Task<CloseIntegrationResult> CloseIntegration([FromBody] CloseIntegrationRequest request)
    {
        ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.JobDefinitionModel?.IntegrationId),
            Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

        try
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            // Same mapping as SaveIntegration; a save type other than Autosaved or Saved closes
            // without writing anything.
            jobDef = JobDefinitionModelMapper.Build(request.JobDefinitionModel, jobDef);
            if (request.SaveType == JobDefinitionOpenFileType.Autosaved)
            {
                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
            }
            else if (request.SaveType == JobDefinitionOpenFileType.Saved)
            {
                await _jobDefinitionLoader.SaveDefinition(jobDef, _loadedJobDefinitionManager.GetLoadedState().IntegrationSecurities);
            }
            // Presenters are closed and the loaded state is cleared only after any save has
            // completed.
            await _metaDataClient.ClosePresenterByJob(request.JobDefinitionModel.IntegrationId);
            _loadedJobDefinitionManager.ClearLoadedState();

            return new CloseIntegrationResult() { OK = true };
        }
        catch (Exception ex)
        {
            // Failures from mapping, saving or closing are rewrapped with the integration id and
            // the original message.
            throw new CouldNotDeleteJobDefinitionException(string.Format(Exceptions.JOB_DELETE_ERR, request.JobDefinitionModel.IntegrationId, System.Environment.NewLine, ex.Message), ex);
        }
    }

    /// <summary>
    /// Called by LoadIntegration and AddIntegration after the previous definition has been dealt
    /// with; it makes jobDefinition the loaded one and returns its client model.
    /// </summary>
    private JobDefinitionModel GenerateJobDefinitionModel(JobDefinition.JobDefinition jobDefinition, IntegrationInstanceDto? integrationInstance = null)
    {
        var loadedJobDefinitionState = _loadedJobDefinitionManager.GetLoadedState();
        loadedJobDefinitionState.JobDefinition = jobDefinition;
        // Clearing before AddRange keeps securities of the previously loaded integration from
        // carrying over; the list is reset in place rather than replaced.
        loadedJobDefinitionState.IntegrationSecurities.Clear();

        if (integrationInstance?.IntegrationSecurity is not null)
        {
            loadedJobDefinitionState.IntegrationSecurities.AddRange(integrationInstance.IntegrationSecurity);
        }

        // As in GetLoadedIntegration, the model receives a ToList copy of the loaded securities
        // and a diagram built from the metadata palette and this definition.
        var job = JobDefinitionModelMapper.Build(jobDefinition);

        // Attach security details
        job.IntegrationSecurities = loadedJobDefinitionState.IntegrationSecurities.ToList();

        job.DiagramModel = new DiagramModel()
        {
            PaletteModel = PaletteModelMapper.GenerateModel(_metaDataClient),
            Model = JobDefinitionPaletteModelTransformer.ToClientModel(jobDefinition)
        };

        return job;
    }
}
