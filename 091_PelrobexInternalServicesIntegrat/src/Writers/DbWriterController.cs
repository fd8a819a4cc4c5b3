using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Connectors;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Db;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.InternalServices.Integration.Writers;

/// <summary>
/// Native data for the DbWriter properties dialog: the target tables /
/// columns of an output's own connection (via meta-data, which has a live connector)
/// and a reset that discards the in-session configuration.
/// </summary>
[Route("integration-api/dbwriter")]
public class DbWriterController : LoadedDefinitionControllerBase
{
    /// <summary>
    /// Connector identifier passed to meta-data when loading a writer presenter.
    /// </summary>
    private const string DB_CONNECTOR_ID = "DbConnector";

    private readonly IMetaDataClient _metaDataClient;
    private readonly IMediator _mediator;

    public DbWriterController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                              IJobDefinitionLoader jobDefinitionLoader,
                              IMetaDataClient metaDataClient,
                              IMediator mediator)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _metaDataClient = metaDataClient;
        _mediator = mediator;
    }

    /// <summary>List the output's available target tables (for the table picker).</summary>
    [HttpGet("tables")]
    public async Task<DbWriterTablesResponse> Tables(string transformHash)
    {
        // Works on the job definition currently loaded in this session; the transform hash must
        // exist in it.
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckTransformByHash(jobDef, transformHash);

        var response = new DbWriterTablesResponse();
        var connectionString = DesignTimeConnectionString(tfmDef);
        // With no connection string there is nothing to list, so an empty response is returned
        // without contacting meta-data.
        if (string.IsNullOrEmpty(connectionString))
            return response;

        try
        {
            await EnsurePresenterLoaded(jobDef, tfmDef, connectionString);
            // Tables come from the presenter that EnsurePresenterLoaded has just made sure exists,
            // keyed by job id and transform hash.
            var imports = await _metaDataClient.SupportedImports(jobDef.JobId, tfmDef.HashCode);
            response.Tables = imports.Select(sysImp => new DbWriterTableDto { Id = sysImp.Id }).ToList();
        }
        catch (Exception)
        {
            // Surface as an empty list so the dialog shows "no candidates" rather
            // than an error.
            response.Tables = new List<DbWriterTableDto>();
        }

        return response;
    }

    /// <summary>List the selected table's columns (for the column-preview grid).</summary>
    /// <remarks>
    /// Side effect: selects the table on the meta-data presenter (SetImport). Without this
    /// the presenter's current import is still the output's default/previous table, so
    /// GetFieldDescriptions would return that table's columns instead of the requested table's.
    /// </remarks>
    [HttpGet("columns")]
    public async Task<DbWriterColumnsResponse> Columns(string transformHash, string table)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckTransformByHash(jobDef, transformHash);

        var response = new DbWriterColumnsResponse();
        var connectionString = DesignTimeConnectionString(tfmDef);
        // As with Tables, a missing connection string gives an empty column list.
        if (string.IsNullOrEmpty(connectionString))
            return response;

        try
        {
            await EnsurePresenterLoaded(jobDef, tfmDef, connectionString);
            await _metaDataClient.SetImport(jobDef.JobId, tfmDef.HashCode, table);
            // The table name is passed as both arguments of GetFieldDescriptions.
            var attrs = await _metaDataClient.GetFieldDescriptions(jobDef.JobId, tfmDef.HashCode, table, table);
            response.Columns = attrs.Fields.Select(fldImp => new DbWriterColumnDto
            {
                Id = fldImp.Id,
                Group = fldImp.Group,
                Type = fldImp.FieldType.ToString()
            }).ToList();
        }
        catch (Exception)
        {
            // Any failure is shown as an empty column grid rather than an error.
            response.Columns = new List<DbWriterColumnDto>();
        }

        return response;
    }

    /// <summary>
    /// Discard the in-session configuration. Drops the cached meta-data presenter so the
    /// next tables/columns lookup loads a fresh one rather than carrying over the
    /// abandoned edit into the re-opened dialog.
    /// </summary>
    [HttpPost("reset")]
    public async Task<GenericResult> Reset([FromBody] DbWriterResetRequest request)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

        // Only the cached presenter is closed; the transform definition itself is unchanged, so
        // the next lookup loads a fresh presenter.
        await _metaDataClient.ClosePresenter(jobDef.JobId, tfmDef.HashCode);
        return new GenericResult { OK = true };
    }

    /// <summary>
    /// Loads a writer presenter only when meta-data reports none for this job and transform; an
    /// existing presenter keeps its current state, including its selected import.
    /// </summary>
    private async Task EnsurePresenterLoaded(JobDefinition.JobDefinition jobDef, TransformDefinition tfmDef,
                                             string connectionString)
    {
        if (_metaDataClient.MetaPresenterState(jobDef.JobId, tfmDef.HashCode) ==
            PresenterState.NotLoaded)
        {
            var request = new LoadWriterPresenterRequest
            {
                JobId = jobDef.JobId,
                HashCode = tfmDef.HashCode,
                ConnectorString = connectionString,
                ConnectorId = DB_CONNECTOR_ID,
                WriterType = eOutputWriterType.eDBWriter
            };
            await _metaDataClient.LoadWriterPresenter(request);
        }
    }

    /// <summary>Connection string to enumerate tables against. When the configuration carries
    /// sample connect parameters they are substituted into the resolved form; if resolution
    /// fails, the unresolved input is used so the picker still shows candidates.</summary>
    private string DesignTimeConnectionString(TransformDefinition tfmDef)
    {
        var connectionString = tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
        var sampleParams = tfmDef.IOController.GetProperty("connectparamsamples");
        // Without sample parameters there is nothing to substitute, so the stored string is
        // returned unchanged, even when null or empty.
        if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(sampleParams))
            return connectionString;

        try
        {
            // Expand a named connection before substituting parameters, so markers inside
            // a recalled connection's string are substituted too.
            var expanded = connectionString;
            var connection = new ManagedDatabaseConnectionFactory(_mediator)
                .GetDatabaseConnection(expanded);
            // Replaces a named connection with its underlying connection string before parameters
            // are substituted.
            expanded = connection.GetUnwrappedConnectionString();

            return DbConnectionParameters.Resolve(expanded,
                DbConnectionParameters.ParseMap(sampleParams));
        }
        catch (DataException)
        {
            return connectionString;
        }
    }
}
