/*
 * Contracts for storing job definitions and building assemblies from them. The loader opens a
 * definition from an integration instance or by job id, and saves, autosaves, backs up, creates,
 * deletes, checks and counts definitions asynchronously. The autosave checks and the autosave
 * cancel are synchronous. The stub builder returns a string from a job definition, a work path and
 * a file system.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition;

public interface IJobDefinitionLoader
{
    Task<JobDefinition> OpenJobDefinition(IntegrationInstanceDto instance, JobDefinitionOpenFileType openType);
    Task<JobDefinition> OpenJobDefinition(string jobId);

    /// <summary>
    /// integrationSecurityDtos defaults to null, so callers may leave it out.
    /// </summary>
    Task SaveDefinition(JobDefinition jobDef,
        IEnumerable<IntegrationSecurityDto> integrationSecurityDtos = null);

    Task AutoSaveDefinition(JobDefinition jobDef);

    Task<bool> JobExists(string jobId);


    Task DeleteDefinition(string jobId);

    Task CreateDefinition(JobDefinition jobDef);

    Task<bool> IsModified(JobDefinition jobDefinition);
    bool HasAutosavedVersion(string jobId);
    void CancelAutosavedVersion(string jobId);
    Task<int> JobCount();

    Task Backup(JobDefinition jobDef, string backupExtension);
}

public interface IJobDefinitionStubBuilder
{
    string BuildJobAssembly(JobDefinition jobDef, string workPath,
        Pelrobex.Utils.FileSystem.Model.IFileSystem fileSystem);
}
