/*
 * Reads a custom reader transform's connection options and drives the metadata client with them.
 * SystemId and ImportType come from the transform's options, and IsConfigured requires both.
 * SupportedImports and Records each call Load first, then query by the same job id and hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition;

public class CustomReaderPresenter
{
    private readonly IMetaDataClient _metaDataClient;

    public CustomReaderPresenter(IMetaDataClient metaDataClient)
    {
        _metaDataClient = metaDataClient;
    }

    public static string SystemId(TransformDefinition transformDefinition)
    {
        // Takes the first non-empty entry, so ["", "A"] gives "A"; an empty or all-blank list
        // gives null.
        return transformDefinition.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT).FirstOrDefault(id => !String.IsNullOrEmpty(id));
    }

    public static string ImportType(TransformDefinition transformDefinition)
    {
        return transformDefinition.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
    }

    public static bool IsConfigured(TransformDefinition transformDefinition)
    {
        // A system id with an empty import type gives false.
        return !String.IsNullOrEmpty(SystemId(transformDefinition)) && !String.IsNullOrEmpty(ImportType(transformDefinition));
    }

    public async Task Load(TransformDefinition transformDefinition)
    {
        await _metaDataClient.LoadPresenter(new LoadMetaPresenterRequest
        {
            JobId = transformDefinition.JobDefinition.JobId,
            HashCode = transformDefinition.HashCode,
            SystemId = SystemId(transformDefinition),
            IsReader = true
        });
    }

    public async Task<IEnumerable<SystemImport>> SupportedImports(TransformDefinition transformDefinition)
    {
        // The presenter is loaded again on every call, ahead of the query that depends on it.
        await Load(transformDefinition);
        return await _metaDataClient.SupportedImports(transformDefinition.JobDefinition.JobId, transformDefinition.HashCode);
    }

    public async Task<List<RecordAttributes>> Records(TransformDefinition transformDefinition)
    {
        await Load(transformDefinition);
        // The record list comes from SetImport, called with the import-type option.
        return await _metaDataClient.SetImport(transformDefinition.JobDefinition.JobId, transformDefinition.HashCode, ImportType(transformDefinition));
    }
}
