/*
 * Talks to the metadata service's MetaPresenter endpoints over HTTP and keeps a local cache of
 * presenters keyed by job and hash code. A presenter must first be loaded with LoadPresenter or
 * LoadWriterPresenter, which adds a cache entry. SupportedImports, SetImport and
 * GetFieldDescriptions then fill that entry's document step by step, and they throw when no entry
 * exists. Each later step calls the earlier one when its data is missing, so GetFieldDescriptions
 * alone can fetch imports, views and fields in turn. The connector factory is fetched once and
 * held until an invalidation call clears it and closes every cached presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.Connectors;

namespace Pelrobex.InternalServices.MetaData.Client;

public class MetaDataClient : IMetaDataClient
{
    /// <summary>
    /// Shared by every instance: matches JSON property names regardless of case and handles
    /// SystemImport values through the custom converter.
    /// </summary>
    static readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions()
        { PropertyNameCaseInsensitive = true, Converters = { new SystemImportJsonConverter() } };

    /// <summary>
    /// The same list object passed to the constructor, so entries added or removed here are seen by
    /// every other holder of that MetaDataCache.
    /// </summary>
    List<MetaPresenterCacheItem> _metaPresenterCache;
    /// <summary>
    /// Set by GetConnectorFactory and set back to null by both invalidation methods, so the next
    /// call fetches it again.
    /// </summary>
    ConnectorFactoryInstance _connectorFactoryInstance;

    private readonly MetaDataUrlProvider _urlProvider;
    private readonly ApiClient _apiClient;

    public MetaDataClient(MetaDataUrlProvider urlProvider, ApiClient apiClient, MetaDataCache metaPresenterCache)
    {
        _urlProvider = urlProvider;
        _apiClient = apiClient;
        _metaPresenterCache = metaPresenterCache;
    }

    public async Task<ConnectorFactoryInstance> GetConnectorFactory()
    {
        // A null field means nothing is held yet, so the service is asked; otherwise the held
        // instance is returned without a request.
        if (_connectorFactoryInstance == null)
        {
            _connectorFactoryInstance =
                await this.Get<ConnectorFactoryInstance>("GetLoadedInstance");
        }

        return _connectorFactoryInstance;
    }

    public async Task LoadPresenter(LoadMetaPresenterRequest loadMetaPresenterRequest)
    {
        // An entry with the same job, hash code and system id means the presenter is already
        // loaded, so no request is sent.
        if (_metaPresenterCache.Any(x =>
                x.JobId == loadMetaPresenterRequest.JobId &&
                x.HashCode == loadMetaPresenterRequest.HashCode &&
                x.SystemId == loadMetaPresenterRequest.SystemId))
            return;
        await Post<LoadMetaPresenterRequest, LoadMetaPresenterResponse>("LoadMetaPresenter", loadMetaPresenterRequest);
        // The entry is added only after the post returns, so a load that throws leaves no entry
        // and a retry posts again. Its empty document is filled later by SupportedImports.
        _metaPresenterCache.Add(new MetaPresenterCacheItem()
        {
            JobId = loadMetaPresenterRequest.JobId, HashCode = loadMetaPresenterRequest.HashCode,
            SystemId = loadMetaPresenterRequest.SystemId,
            MetaDataDocument = new MetaDataDocument()
        });
    }


    public async Task LoadWriterPresenter(LoadWriterPresenterRequest loadWriterPresenterRequest)
    {
        // Writer entries store connector id and connector string in SystemId, so one job and hash
        // can hold several writer presenters; for example a null ConnectorId and ConnectorString
        // "abc" give "-abc".
        string cacheUniquifier = (loadWriterPresenterRequest.ConnectorId ?? string.Empty) + "-" +
                                 loadWriterPresenterRequest.ConnectorString;
        if (_metaPresenterCache.Any(x =>
                x.JobId == loadWriterPresenterRequest.JobId &&
                x.HashCode == loadWriterPresenterRequest.HashCode &&
                x.SystemId == cacheUniquifier))
            return;

        await Post<LoadWriterPresenterRequest, LoadMetaPresenterResponse>("LoadWritePresenter",
            loadWriterPresenterRequest);

        _metaPresenterCache.Add(new MetaPresenterCacheItem()
        {
            JobId = loadWriterPresenterRequest.JobId, HashCode = loadWriterPresenterRequest.HashCode,
            SystemId = cacheUniquifier, MetaDataDocument = new MetaDataDocument()
        });
    }

    public PresenterState MetaPresenterState(string jobId, string hashId)
    {
        // Looks at the first entry for the job and hash, whatever its system id.
        var cacheItem = _metaPresenterCache.FirstOrDefault(x => x.JobId == jobId && x.HashCode == hashId);
        if (cacheItem == null)
        {
            return PresenterState.NotLoaded;
        }

        // An entry whose ImportId is still null or empty has been loaded, but SetImport has not
        // yet succeeded for it.
        if (string.IsNullOrEmpty(cacheItem.ImportId))
        {
            return PresenterState.PresenterLoaded;
        }

        return PresenterState.ImportSet;
    }


    public async Task<IEnumerable<SystemImport>> SupportedImports(string jobId, string hashId)
    {
        // Throws MetaDataClientException when no presenter was loaded for this job and hash.
        var cacheItem = GetCachedItem("SupportedImports", jobId, hashId);
        // A document holding any import counts as fetched, so the service is asked once per entry
        // unless it returned no imports, in which case the next call asks again.
        if (cacheItem.MetaDataDocument?.Any() == true)
        {
            return cacheItem.MetaDataDocument;
        }

        var uri = "GetSupportedImports?jobId=" + jobId + "&hashCode=" + hashId;
        GetSupportedImportsResponse response = await this.Get<GetSupportedImportsResponse>(uri);
        // Imports are copied into the cached document so SetImport and GetFieldDescriptions can
        // look them up by import type.
        foreach (SystemImport systemImport in response.PermittedImports)
        {
            cacheItem.MetaDataDocument.AddImport(systemImport);
        }

        return response.PermittedImports;
    }


    public async Task<List<RecordAttributes>> SetImport(string jobId, string hashId, string importType)
    {
        bool isLoaded;

        var cacheItem = GetCachedItem("SetImport", jobId, hashId);
        // Fills the document first when it is empty, because the import is looked up in it next.
        if (cacheItem.MetaDataDocument?.Any() != true)
        {
            await SupportedImports(jobId, hashId);
        }

        var systemImport = cacheItem.MetaDataDocument[importType];
        // A null result is reported as an invalid import id naming this method and the import
        // type.
        if (systemImport == null)
        {
            throw new MetaDataClientException(string.Format(MetaDataClientRsrc.INVALID_IMPORT_ID, nameof(SetImport),
                importType));
        }

        // The "isLoaded" option marks an import whose views were already fetched; a missing or
        // unparsable value falls through to fetching them.
        if (systemImport.Options.TryGetValue("isLoaded", out var isLoadedStr) && bool.TryParse(isLoadedStr, out isLoaded) &&
            isLoaded)
        {
            cacheItem.ImportId = importType;
            return systemImport.Records;
        }
        else
        {
            ViewsResponse response =
                await this.Get<ViewsResponse>("Views?jobId=" + jobId + "&hashCode=" + hashId + "&importType=" +
                                              importType);
            // The fetched views replace the import's records. Setting ImportId moves
            // MetaPresenterState to ImportSet, and the option added next sends later calls down
            // the cached branch.
            systemImport.Records = response.Views;
            cacheItem.ImportId = importType;
            systemImport.Options.Add("isLoaded", true.ToString());
            return response.Views;
        }
    }

    public async Task<RecordAttributes> GetFieldDescriptions(string jobId, string hashId, string importType,
        string viewId)
    {
        bool hasUpdated;
        // Runs SetImport first, which loads the import list and its views if needed, throws when
        // the presenter or import type is unknown, and makes this import the entry's current one.
        await SetImport(jobId, hashId, importType);
        var cacheItem = GetCachedItem("GetFieldDescriptions", jobId, hashId);

        SystemImport systemImport = cacheItem.MetaDataDocument[importType];

        RecordAttributes view = systemImport.Records.FirstOrDefault(x => x.Id == viewId);

        // view is null when the id is not among the import's records. A "hasUpdated" attribute
        // parsed as true marks a view whose field descriptions were already fetched, so it is
        // returned from the cache.
        if (view?.Attributes.TryGetValue("hasUpdated", out var strHasUpdated) == true &&
            bool.TryParse(strHasUpdated, out hasUpdated) && hasUpdated)
        {
            return view;
        }

        var uri = "GetFieldDescriptions?" +
                  $"jobId={jobId}&" +
                  $"hashCode={hashId}&" +
                  $"importType={importType}&" +
                  $"viewId={viewId}";

        GetFieldDescriptionsResponse response =
            await this.Get<GetFieldDescriptionsResponse>(uri);

        // A missing response or missing field descriptions returns null and leaves the cached
        // records unchanged, so the next call asks the service again.
        if (response?.FieldDescriptions == null)
        {
            return null;
        }

        view = response.FieldDescriptions;
        // Marks the fetched view so the next call returns it from the cache.
        view.Attributes.Add("hasUpdated", true.ToString());
        // Replaces the view stored by SetImport in place, keeping record order, or appends it when
        // the records lacked this id.
        var index = systemImport.Records.FindIndex(x => x.Id == viewId);
        if (index != -1) systemImport.Records[index] = view;
        else systemImport.Records.Add(view);

        return view;
    }

    public async Task<ValidateReaderOptionsResponse> ValidateReaderOptions(
        ValidateReaderOptionsRequest validateReaderOptionsRequest)
    {
        return await Post<ValidateReaderOptionsRequest, ValidateReaderOptionsResponse>("ValidateReaderOptions",
            validateReaderOptionsRequest);
    }

    public async Task ClosePresenter(string jobId, string hashId)
    {
        // All cache entries for this job and hash are removed before the post, so they are gone even
        // if closing on the service fails.
        _metaPresenterCache.RemoveAll(x => x.JobId == jobId && x.HashCode == hashId);
        await Post<CloseMetaPresenterRequest, CloseMetaPresenterResponse>("CloseMetaPresenter",
            new CloseMetaPresenterRequest { JobId = jobId, HashCodes = new List<string>() { hashId } });
    }

    public async Task ClosePresenterByJob(string jobId)
    {
        // Collects every cached hash code for the job; a hash shared by entries with different
        // system ids appears more than once.
        List<string> hashCodes = _metaPresenterCache
            .Where(x => x.JobId == jobId)
            .Select(x => x.HashCode)
            .ToList();

        // Posts before touching the cache, unlike ClosePresenter, so entries stay cached if the
        // request throws.
        await Post<CloseMetaPresenterRequest, CloseMetaPresenterResponse>("CloseMetaPresenter",
            new CloseMetaPresenterRequest { JobId = jobId, HashCodes = hashCodes });

        // Each listed hash code removes one matching entry, so repeats in the list remove each
        // duplicate entry in turn.
        foreach (var hashCode in hashCodes)
        {
            var metaPresenterCacheItem =
                _metaPresenterCache.FirstOrDefault(x => x.JobId == jobId && x.HashCode == hashCode);
            if (metaPresenterCacheItem != null)
                _metaPresenterCache.Remove(metaPresenterCacheItem);
        }
    }


    public async Task InvalidateConnectorCache()
    {
        // Sends no body. The factory is cleared and presenters closed only after the post returns,
        // so a failing request leaves both caches as they were.
        await Post<object, InvalidateConnectorResponse>("InvalidateConnectorCache", null);
        _connectorFactoryInstance = null;
        await CloseAllCachedPresenters();
    }

    public async Task InvalidateConnector(string assembly)
    {
        // Escapes the assembly name as a single path segment; for example "My Conn.dll" becomes
        // "My%20Conn.dll".
        string uri = "InvalidateConnector/" + Uri.EscapeDataString(assembly);
        await Post<object, InvalidateConnectorResponse>(uri, null);
        _connectorFactoryInstance = null;
        await CloseAllCachedPresenters();
    }

    private async Task CloseAllCachedPresenters()
    {
        // Iterates a copy because ClosePresenter removes entries from the live list, and changing
        // a List<T> while enumerating it would throw.
        var cache = _metaPresenterCache.ToList();
        foreach (var metaPresenter in cache)
        {
            // Errors are swallowed so one failing close does not stop the rest; the entry is
            // already gone from the cache by then, since ClosePresenter removes it before posting.
            try
            {
                await ClosePresenter(metaPresenter.JobId, metaPresenter.HashCode);
            }
            catch
            {
            }
        }
    }

    private MetaPresenterCacheItem GetCachedItem(string operation, string jobId, string hashId)
    {
        // Shared guard for steps that need a loaded presenter: returns the first entry for the job
        // and hash or throws an out-of-order error naming the calling operation.
        return
            _metaPresenterCache.FirstOrDefault(x => x.JobId == jobId && x.HashCode == hashId) ??
            throw new MetaDataClientException(string.Format(MetaDataClientRsrc.META_DATA_OPERATION_OUT_OF_ORDER,
                operation));
    }

    private async Task<TResponse> Post<TRequest, TResponse>(string uri, TRequest request)
    {
        uri = GetUri(uri);
        return await _apiClient.Post<TRequest, TResponse>(uri, request, _jsonSerializerOptions);
    }

    private async Task<T> Get<T>(string uri)
    {
        uri = GetUri(uri);
        return await _apiClient.Get<T>(uri, _jsonSerializerOptions);
    }


    private string GetUri(string uri)
    {
        var baseUri = new Uri(_urlProvider.BaseUrl).GetLeftPart(UriPartial.Authority);
        return $"{baseUri}/metadata-api/MetaPresenter/{uri}";
    }
}
