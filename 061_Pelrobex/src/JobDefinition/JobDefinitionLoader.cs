/*
 * Loads, saves, autosaves, backs up and deletes job definitions. Their XML files sit in the
 * configured work path, and their repository records (IntegrationInstanceDto) are fetched and
 * updated through MediatR requests. A record's ConfigurationFile name, with its extension swapped,
 * locates both the ".xml" saved file and the ".autosav" file beside it. Opening reads the chosen
 * file, checks its job id against the record, upgrades older versions (which saves them back) and
 * fills in concurrency and monitor state. Saving writes the file, optionally validates VBScript
 * and builds a stub, and only for full saves updates the record and removes the autosave.
 */
using MediatR;
using Pelrobex.Connectors.Excel;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Model.Monitor;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Repository.OM;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Update;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.JobDefinition
{
    public class JobDefinitionLoader : IJobDefinitionLoader
    {
        private const string AUTOSAVE_EXTENSION = ".autosav";
        private const string SAVED_EXTENSION = ".xml";
        private const string INTEGRATION_CONFIG_FILE_FMT = "{0}_{1}";

        private readonly IMediator _mediator;
        /// <summary>
        /// Each factory is invoked at the point of use, so every upgrade, validation or stub build
        /// gets an instance from a fresh call.
        /// </summary>
        private readonly Func<JobDefinitionUpdater> _jobDefinitionUpdaterFunc;
        private readonly Func<IJobDefinitionStubBuilder> _stubBuilderFactory;
        private readonly Func<IVBScriptCompilationValidator> _validatorFactory;
        private readonly IFileSystem _fileSystem;

        private IConfigurationProvider _configurationProvider;
        private ConfigurationServices _configurationServices;


        public JobDefinitionLoader(IMediator mediator, Func<JobDefinitionUpdater> jobDefinitionUpdaterFunc, ConfigurationServices configurationServices, Func<IJobDefinitionStubBuilder> stubBuilderFactory,
            Func<IVBScriptCompilationValidator> validatorFactory)
        {
            _mediator = mediator;
            _jobDefinitionUpdaterFunc = jobDefinitionUpdaterFunc;
            _stubBuilderFactory = stubBuilderFactory;
            _validatorFactory = validatorFactory;
            _fileSystem = configurationServices.FileSystem;
            _configurationProvider = configurationServices.ConfigurationProvider;
            _configurationServices = configurationServices;
        }

        /// <summary>
        /// Caclulate the number of job integration defintions have been definied
        /// </summary>
        /// <returns>Number of Jobs</returns>
        public async Task<int> JobCount()
        {
            // Passes Int32.MaxValue to GetAllRequest and counts the whole returned sequence.
            var allIntegrations = await _mediator.Send(new GetAllRequest(Int32.MaxValue));
            return allIntegrations.Count();
        }

        /// <summary>
        /// Check to see if a Job Defintion with the give ID exists
        /// </summary>
        /// <param name="jobId">ID of Job Definition</param>
        /// <returns>True if exists</returns>
        public async Task<bool> JobExists(string jobId)
        {
            // Uses the non-throwing lookup, so an unknown id gives false rather than an exception.
            return (await RetrieveIntegrationInstance(jobId, false)) != null;
        }

        /// <summary>
        /// Load a job/integration definition from the repository
        /// </summary>
        /// <param name="jobId">ID of definition</param>
        /// <returns>Loaded defintion</returns>
        public async Task<JobDefinition> OpenJobDefinition(string jobId)
        {
            // With throwNotFound true, an unknown id raises JobDefinitionException. Opening as
            // Saved also deletes any autosave file for the job.
            var instance = await RetrieveIntegrationInstance(jobId, true);
            return await OpenJobDefinition(instance, JobDefinitionOpenFileType.Saved);
        }

        /// <summary>
        /// Load a job/integration definition from the repository
        /// </summary>
        /// <param name="instance">Integration Instance of defintion</param>
        /// <param name="openType">Determine what version to open</param>
        /// <returns>Loaded defintion</returns>
        public async Task<JobDefinition> OpenJobDefinition(IntegrationInstanceDto instance, JobDefinitionOpenFileType openType)
        {
            string loadFile;
            // Undefined means the caller made no choice. If an autosave exists, the exception
            // carries the last write times of the .xml file (savedDate) and the .autosav file
            // (saveDate), so the caller can retry with Saved or Autosaved.
            if (openType == JobDefinitionOpenFileType.Undefined && HasAutosavedVersion(instance.IntegrationId))
            {
                var savedDate = _fileSystem.File.GetLastWriteTime(await JobDefinitionLocation(instance, SAVED_EXTENSION));
                var saveDate = _fileSystem.File.GetLastWriteTime(await JobDefinitionLocation(instance, AUTOSAVE_EXTENSION));
                throw new IntegrationHasAutoSavedException(savedDate, saveDate);
            }
            loadFile = string.Empty;
            if (openType == JobDefinitionOpenFileType.Autosaved)
            {
                if (!HasAutosavedVersion(instance.IntegrationId))
                {
                    throw new ArgumentException(string.Format(JobDefinitionRsrc.JOB_DEF_LDR_NO_AUTOSAVED_VERSION, instance.IntegrationId));
                }
                // The autosave path is the record's file name moved under the work path with its
                // extension replaced, e.g. "Job1.xml" becomes "<WorkPath>/Job1.autosav".
                var configFile = _fileSystem.Path.Combine(_configurationProvider.WorkPath, instance.ConfigurationFile);
                loadFile = _fileSystem.Path.ChangeExtension(configFile, AUTOSAVE_EXTENSION);
            }
            if (openType == JobDefinitionOpenFileType.Saved || openType == JobDefinitionOpenFileType.Undefined)
            {
                var configFile = _fileSystem.Path.Combine(_configurationProvider.WorkPath, instance.ConfigurationFile);
                loadFile = _fileSystem.Path.ChangeExtension(configFile, SAVED_EXTENSION);
                // Loading the saved version discards the autosave, so after this call only the
                // .xml file remains.
                if (HasAutosavedVersion(instance.IntegrationId))
                {
                    DeleteAutosavedVersion(instance, _configurationServices);
                }
            }
            var result = new JobDefinition(loadFile);
            result.ConcurrentInstances = instance.MaxInstances;
            // Checked before any upgrade, because the upgrade saves the file under this record's
            // id.
            if (instance.IntegrationId != result.JobId)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_DEF_NON_MATCHING_JOB_ID, instance.IntegrationId, result.JobId));
            }
            // An upgrade saves the file, then the definition is rebuilt from its own XML node. The
            // error messages gathered before the rebuild are carried over onto the new object.
            if (await UpgradeJobDefinition(result))
            {
                var messages = result.Errors.Select(error => error.Message).ToList();
                result = new JobDefinition(result.GetXmlNode());
                result.SetMessages(messages);
            }
            // Repeated because the upgrade may have changed the id in the rebuilt definition.
            if (instance.IntegrationId != result.JobId)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_DEF_NON_MATCHING_JOB_ID, instance.IntegrationId, result.JobId));
            }
            var monitor = await _mediator.Send(new Pelrobex.Data.Repository.Monitor.GetByIntegrationIdRequest(instance.IntegrationId, true));
            // Set again because the object may have been replaced during the upgrade.
            result.ConcurrentInstances = instance.MaxInstances;
            // A missing monitor record is treated as disabled.
            result.HasMonitor = (monitor ?? new MonitorDto() { Enabled = false }).Enabled;
            return result;
        }
        /// <summary>
        /// See if the given job definition has been modified
        /// </summary>
        /// <param name="jobDefinition">Job definition to check</param>
        /// <returns>True of modified</returns>
        public async Task<bool> IsModified(JobDefinition jobDefinition)
        {
            // Any difference in the serialized text counts as modified. The reload opens the Saved
            // version, so it deletes any existing autosave file and throws if the job has no
            // record.
            var saved = await OpenJobDefinition(jobDefinition.JobId);
            return jobDefinition.ToString() != saved.ToString();
        }

        /// <summary>
        /// Delete a job integration from the repo and also it's associated configuration file
        /// </summary>
        /// <param name="jobId">ID of the job</param>
        public async Task DeleteDefinition(string jobId)
        {
            var instance = await RetrieveIntegrationInstance(jobId, false);
            if (instance == null)
            {
                return; // Return silently if the integration doesn't exist
            }

            try
            {
                // The record is removed before the file. A failure in either step is wrapped with
                // the original message, and if the file delete fails the record is already gone.
                await _mediator.Send(new DeleteCommand(jobId));
                FileUtil.DeleteFile(_fileSystem, _fileSystem.Path.Combine(_configurationProvider.WorkPath, instance.ConfigurationFile));
            }
            catch (Exception error)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_REC_ERROR_DELETING, jobId, Environment.NewLine, error.Message));
            }
        }

        /// <summary>
        /// Create a new job definition in the repository.  A new configuration file is created using the job id as the 
        /// name if it doesn't already exist, otherwise a unique name is generated
        /// </summary>
        /// <param name="jobDef">Job definition to create</param>
        public async Task CreateDefinition(JobDefinition jobDef)
        {
            var jobId = jobDef.JobId;
            // Without this check, SaveDefinition would silently update an existing record in
            // place.
            if (await JobExists(jobId))
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_DEF_ID_ALREADY_EXISTS, jobId));
            }

            await SaveDefinition(jobDef);
        }

        /// <summary>
        /// Save a job definition out.  This will delete the autosaved version 
        /// </summary>
        /// <param name="jobDef">JobDefinition to save</param>
        public async Task SaveDefinition(JobDefinition jobDef, IEnumerable<IntegrationSecurityDto> integrationSecurityDtos = null)
        {
            var instance = await RetrieveIntegrationInstance(jobDef.JobId, false);
            // Captured before saving, because for a new job the record DTO is created inside
            // SaveDefinitionInternal and instance stays null here; this also keeps the null
            // instance away from DeleteAutosavedVersion.
            var hasExistingInstance = instance != null;
            await SaveDefinitionInternal(instance, jobDef, JobDefinitionOpenFileType.Saved, integrationSecurityDtos);
            if (hasExistingInstance)
            {
                // Reached only after the file and record were written; an exception earlier leaves
                // the autosave in place.
                DeleteAutosavedVersion(instance, _configurationServices);
            }
        }

        /// <summary>
        /// Save a job definition out to a temporary autosave location potentially overwriting any existing autosaved version 
        /// </summary>
        /// <param name="jobDef">JobDefinition to save</param>
        public async Task AutoSaveDefinition(JobDefinition jobDef)
        {
            // The job must already have a record, otherwise IsModified raises
            // JobDefinitionException. Because IsModified reloads the saved version, any older
            // autosave is removed first, and a new one is written only when the definition
            // differs.
            if (await IsModified(jobDef))
            {
                var instance = await RetrieveIntegrationInstance(jobDef.JobId, false);
                // An Autosaved save writes the .autosav file and leaves the repository record
                // untouched.
                await SaveDefinitionInternal(instance, jobDef, JobDefinitionOpenFileType.Autosaved, null);
            }
        }

        /// <summary>
        /// Back-up an existing job definition.  The current configuration/autosaved versions will be renamed
        /// </summary>
        /// <param name="jobDef">Definition being saved</param>
        /// <param name="backupExtension">Extension to apply to definition</param>
        public async Task Backup(JobDefinition jobDef, string backupExtension)
        {
            var jobId = jobDef.JobId;
            var instance = await RetrieveIntegrationInstance(jobId, false);

            // The autosave is moved aside by appending the extension, e.g. "Job1.autosav" with
            // "bak" becomes "Job1.autosav.bak". The saved copy instead replaces its extension,
            // giving "Job1.bak", and is written from the in-memory definition, not copied from
            // disk. Both paths need a repository record for the job.
            if (HasAutosavedVersion(jobId))
            {
                var loadFile = await JobDefinitionLocation(instance, AUTOSAVE_EXTENSION);
                var backupFile = loadFile + "." + backupExtension;
                _fileSystem.File.Move(loadFile, backupFile);
            }
            var backupConfigFile = _fileSystem.Path.ChangeExtension(await JobDefinitionLocation(instance, SAVED_EXTENSION), backupExtension);
            jobDef.SaveDocument(backupConfigFile);
        }

        public bool HasAutosavedVersion(string jobId)
        {
            // Uses the config file name from the repository record; without a record it falls
            // back to the name derived from the job id.
            var integrationInstance = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync<IntegrationInstanceDto>(async () => await RetrieveIntegrationInstance(jobId, false));
            // Without a record, the name comes from DetermineConfigurationFileBase with
            // generateUnique false, e.g. "Job1" + ".autosav", and that file is checked for in the
            // work path.
            var autosavedFile = integrationInstance != null
                ? _fileSystem.Path.ChangeExtension(integrationInstance.ConfigurationFile, AUTOSAVE_EXTENSION)
                : DetermineConfigurationFileBase(jobId, false, _configurationServices) + AUTOSAVE_EXTENSION;
            string autosavedPath = _fileSystem.Path.Combine(_configurationProvider.WorkPath, autosavedFile);
            return _fileSystem.File.Exists(autosavedPath);
        }

        public void CancelAutosavedVersion(string jobId)
        {
            // Same blocking lookup as HasAutosavedVersion. Unlike that method, a missing record
            // means nothing is deleted.
            var integrationInstance = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync<IntegrationInstanceDto>(async () => await RetrieveIntegrationInstance(jobId, false));
            if (integrationInstance == null)
            {
                return; // Return silently if the integration doesn't exist
            }
            DeleteAutosavedVersion(integrationInstance, _configurationServices);
        }

        private async Task SaveDefinitionInternal(IntegrationInstanceDto integrationInstance, JobDefinition jobDef, JobDefinitionOpenFileType saveType, IEnumerable<IntegrationSecurityDto> integrationSecurityDtos)
        {
            var integrationId = jobDef.JobId;
            var saveFile = string.Empty;
            // The save type chooses both the file extension and, further down, whether the
            // repository is updated.
            var fileExtension = saveType == JobDefinitionOpenFileType.Saved ? SAVED_EXTENSION : AUTOSAVE_EXTENSION;
            if (integrationInstance == null)
            {
                // A new job asks for a unique base name so that an existing file in the work path
                // is not reused. The record stores that base plus the extension used for this
                // save.
                var configFileName = DetermineConfigurationFileBase(integrationId, true, _configurationServices) + fileExtension;
                saveFile = _fileSystem.Path.Combine(_configurationProvider.WorkPath, configFileName);
                integrationInstance = new IntegrationInstanceDto()
                {
                    IntegrationId = integrationId,
                    Description = jobDef.JobName,
                    ConfigurationFile = configFileName,
                    MaxInstances = jobDef.ConcurrentInstances,
                    IntegrationSecurity = integrationSecurityDtos != null ? new HashSet<IntegrationSecurityDto>(integrationSecurityDtos) : null
                };
            }
            else
            {
                integrationInstance.Description = jobDef.JobName;
                integrationInstance.MaxInstances = jobDef.ConcurrentInstances;
                // The security set is replaced on every save, and it is set to null when no list
                // is passed.
                integrationInstance.IntegrationSecurity = integrationSecurityDtos != null ? new HashSet<IntegrationSecurityDto>(integrationSecurityDtos) : null;
                saveFile = await JobDefinitionLocation(integrationInstance, fileExtension);
            }
            // The VBScript steps run before the file is written, so a validation or stub-build
            // error on a manual save stops both the file write and the record update.
            if (IsTranslatedVBScriptEnabled())
            {
                TryValidateVBScript(jobDef, saveType);
                TryBuildStub(jobDef, saveType);
            }

            jobDef.SaveDocument(saveFile);
            if (saveType == JobDefinitionOpenFileType.Saved)
            {
                // Only full saves reach the repository, which is why an autosave of an existing
                // job changes nothing but the .autosav file.
                await _mediator.Send(new AddUpdateCommand(integrationInstance));
            }
        }

        private bool IsTranslatedVBScriptEnabled()
        {
            try
            {
                // A missing TRANSLATEDVBSCRIPT setting means disabled. Only
                // MissingConfigSettingException is caught here.
                return Convert.ToBoolean(_configurationProvider.ConfigurationSetting("TRANSLATEDVBSCRIPT"));
            }
            catch (MissingConfigSettingException)
            {
                return false;
            }
        }

        private void TryValidateVBScript(JobDefinition jobDef, JobDefinitionOpenFileType saveType)
        {
            // Manual saves should fail on any VBScript compile error, autosaves should pass through without failing the save
            if (saveType != JobDefinitionOpenFileType.Saved)
            {
                return;
            }
            // For a manual save, every compile error is collected and raised together, so the save
            // fails when any error is reported.
            var validationErrors = _validatorFactory().Validate(jobDef);
            if (validationErrors.Count > 0)
            {
                throw new JobDefinitionAggregateException("VBScript compilation errors found.", validationErrors);
            }
        }

        private void TryBuildStub(JobDefinition jobDef, JobDefinitionOpenFileType saveType)
        {
            try
            {
                // The exception filter swallows and traces failures only for autosaves. For a
                // Saved call the filter is false and the exception propagates before SaveDocument.
                _stubBuilderFactory().BuildJobAssembly(jobDef, _configurationProvider.WorkPath, _fileSystem);
            }
            catch (Exception e) when (saveType == JobDefinitionOpenFileType.Autosaved)
            {
                Trace.TraceWarning("Autosave VBScript compile failed for {0}: {1}", jobDef.JobId, e.Message);
            }
        }

        // Create a new file name in the work path
        private static string DetermineConfigurationFileBase(string jobId, bool generateUnique, ConfigurationServices configurationServices)
        {
            // E.g. "Job1" becomes "Job1.xml", is passed through GenerateFileName, and is returned
            // without its extension, so callers append .xml or .autosav themselves.
            var savePath = configurationServices.ConfigurationProvider.WorkPath;
            var saveFile = jobId + SAVED_EXTENSION;
            var result = FileUtil.GenerateFileName(configurationServices.FileSystem, savePath, saveFile, generateUnique);
            return configurationServices.FileSystem.Path.GetFileNameWithoutExtension(result);
        }

        private async Task<string> JobDefinitionLocation(IntegrationInstanceDto integrationInstance, string extension)
        {
            // ConfigurationFile is a name relative to the work path. Its extension is swapped and
            // the result is rooted under WorkPath.
            var saveFile = _fileSystem.Path.ChangeExtension(integrationInstance.ConfigurationFile, extension);
            return _configurationServices.FileSystem.Path.Combine(_configurationServices.ConfigurationProvider.WorkPath, saveFile);
        }

        // Get an integration instance from the repository by handling an exception if not found
        private async Task<IntegrationInstanceDto> RetrieveIntegrationInstance(string jobId, bool throwNotFound)
        {
            try
            {
                // The handler signals a missing record by throwing NoMatchingEntityException,
                // which is turned into null or a JobDefinitionException depending on
                // throwNotFound.
                return await _mediator.Send(new GetByIdRequest(jobId, true));
            }
            catch (NoMatchingEntityException e)
            {
                if (!throwNotFound)
                {
                    return null;
                }
                // The original exception is kept as the inner exception.
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_REC_INVALID_ID, jobId), e);
            }
        }

        private void DeleteAutosavedVersion(IntegrationInstanceDto integrationInstance, ConfigurationServices configurationServices)
        {
            var autosaveFile = _fileSystem.Path.ChangeExtension(integrationInstance.ConfigurationFile, AUTOSAVE_EXTENSION);
            autosaveFile = configurationServices.FileSystem.Path.Combine(configurationServices.ConfigurationProvider.WorkPath, autosaveFile);
            // The existence check makes deletion a no-op when there is no autosave.
            if (configurationServices.FileSystem.File.Exists(autosaveFile))
            {
                configurationServices.FileSystem.File.Delete(autosaveFile);
            }
        }

        // Check to see if a job definition needs upgrade to the current version
        // If mismatch, go through each version uplift and convert, and save out
        private async Task<bool> UpgradeJobDefinition(JobDefinition jobDef)
        {
            // Only an exact version match skips the upgrade. Otherwise the updater receives this
            // loader, and the result is saved through SaveDefinition, which also updates the
            // record and removes any autosave.
            if (jobDef.Version == JobDefinition.CURRENT_VERSION)
            {
                return false;
            }
            var jobDefinitionUpdater = _jobDefinitionUpdaterFunc();
            await jobDefinitionUpdater.UpdateJobDefinition(jobDef, this);
            await SaveDefinition(jobDef);
            return true;
        }

    }
}
