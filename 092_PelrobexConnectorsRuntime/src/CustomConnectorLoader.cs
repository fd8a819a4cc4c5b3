using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Connectors.Runtime.Function;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.Connectors.Runtime
{
    /// <summary>
    /// Builds and caches, per tenant, the catalogue of connector add-ins found in the add-in
    /// folder, and creates loaders for readers, transform processes and metadata extenders. Cache
    /// entries are keyed by the tenant id formatted with the invariant culture, so the same tenant
    /// always maps to the same key.
    /// </summary>
    public class CustomConnectorLoader : ICustomMetaExtender
    {
        /// <summary>
        /// Only files matching this pattern in the add-in folder are treated as connectors. Both
        /// full scans and single-connector rescans use it, so a file outside the pattern is never
        /// loaded.
        /// </summary>
        private const string CONNECTOR_FILE_PATTERN = "*.Connector*.*.dll";
        /// <summary>
        /// Internal so other types in this assembly can share the log file name.
        /// </summary>
        internal const string CUSTOM_ADDIN_LOG_FILE = "CustomAddinLoadLog.log";

        private readonly IConfigurationProvider _configurationProvider;
        private readonly IConnectorByRuntimeLoaderFactory _connectorByRuntimeLoaderFactory;
        private readonly Pelrobex.Utils.FileSystem.Model.IFileSystem _fileSystem;
        private readonly ObjectLoaderProvider _objectLoaderProvider;
        private readonly IConnectorLoadLogger _connectorLoadLogger;
        private readonly ConfigurationServices _configurationServices;
        private readonly CachedConnectorFactoryCache _cache;
        private readonly ITenantProvider _tenantProvider;
        private readonly IConnectorBitmapEncoder _bitmapEncoder;

        /// <summary>
        /// Per-tenant build lock — prevents parallel task threads from all rebuilding the cache
        /// simultaneously when it is empty.
        /// Each tenant (cache key) gets its own semaphore so tenant A's scan never serialises
        /// against tenant B's scan; different tenants' scans also run in parallel with each other.
        /// </summary>
        private static readonly ConcurrentDictionary<int, SemaphoreSlim> _tenantBuildLocks =
            new ConcurrentDictionary<int, SemaphoreSlim>();

        /// <summary>
        /// Constructor with ObjectLoaderProvider and ConfigurationServices injected via DI.
        /// </summary>
        /// <param name="connectorByRuntimeLoaderFactory"></param>
        /// <param name="configurationServices"></param>
        /// <param name="objectLoaderProvider"></param>
        /// <param name="connectorLoadLogger"></param>
        /// <param name="cache"></param>
        /// <param name="tenantProvider"></param>
        /// <param name="bitmapEncoder"></param>
        public CustomConnectorLoader(IConnectorByRuntimeLoaderFactory connectorByRuntimeLoaderFactory,
            ConfigurationServices configurationServices,
            ObjectLoaderProvider objectLoaderProvider,
            IConnectorLoadLogger connectorLoadLogger,
            CachedConnectorFactoryCache cache,
            ITenantProvider tenantProvider,
            IConnectorBitmapEncoder bitmapEncoder)
        {
            _connectorByRuntimeLoaderFactory = connectorByRuntimeLoaderFactory;
            _configurationProvider = configurationServices.ConfigurationProvider;
            _fileSystem = configurationServices.FileSystem;
            _configurationServices = configurationServices;
            _objectLoaderProvider = objectLoaderProvider;
            _connectorLoadLogger = connectorLoadLogger;
            _cache = cache;
            _tenantProvider = tenantProvider;
            _bitmapEncoder = bitmapEncoder;
        }

        /// <summary>
        /// Returns the connector factory (template) built from the cache.
        /// </summary>
        /// <returns></returns>
        public async Task<ConnectorFactoryInstance> GetConnectorFactory()
        {
            // Goes through the cached path, so the first call for a tenant pays for the full
            // folder scan and the stub assembly build.
            var cached = await GetCachedFactory();
            return cached.Factory;
        }

        /// <summary>
        /// Returns the cached connector factory — the ConnectorFactoryInstance plus pre-extracted
        /// PNG bytes for each connector and reader.  Use this instead of GetConnectorFactory()
        /// wherever icon rendering is also required.
        /// The cache is keyed by tenant ID (stored as a string).  A double-checked lock using a
        /// per-tenant SemaphoreSlim ensures only ONE thread builds the cache for a given tenant
        /// at a time, while still allowing different tenants to build their caches in parallel.
        /// </summary>
        /// <returns>Cached factory + per-connector PNG bytes.</returns>
        public virtual async Task<CachedConnectorFactory> GetCachedFactory()
        {
            var tenant = _tenantProvider.GetTenant();
            // The cache key must be built the same way here and in the invalidation methods, or an
            // entry could be written under one key and looked up under another.
            var tenantId = tenant.Id.ToString(CultureInfo.InvariantCulture);

            // Fast path — already cached for this tenant, return without acquiring any lock.
            if (_cache.TryGetValue(tenantId, out var cached)) return cached;

            // Per-tenant semaphore: different tenants get independent semaphores so they can
            // build their caches together (in parallel) while still serialising per-tenant.
            var semaphore = _tenantBuildLocks.GetOrAdd(tenant.Id, _ => new SemaphoreSlim(1, 1));
            // Semaphores are created once per tenant id and never removed, so the dictionary grows
            // with the number of distinct tenants seen by the process.
            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Re-check inside the lock — another thread may have finished and cached while we waited.
                if (_cache.TryGetValue(tenantId, out cached)) return cached;

                // The scan runs inside the lock, so a slow or failing add-in folder blocks other
                // callers for the same tenant until it finishes.
                var factoryInstance = new ConnectorFactoryInstance(_objectLoaderProvider);
                // Files that fail to load are logged and skipped, so a bad add-in leaves a
                // catalogue without that connector rather than failing the whole build.
                await ScanDirectories(factoryInstance).ConfigureAwait(false);

                // Extract PNG bytes once and store them with the cached factory.
                var connectorPngs = new Dictionary<string, byte[]>();
                var readerPngs = new Dictionary<string, byte[]>();
                // PNG bytes are keyed by ShortenedAssemblyName. If two connectors share that name,
                // the later one overwrites the earlier entry.
                foreach (var connector in factoryInstance.Connectors)
                {
                    if (connector.ConnectorBitMap != null)
                    {
                        byte[] pngBytes = _bitmapEncoder.Encode(connector.ConnectorBitMap);
                        // A null result from the encoder leaves the connector without an icon
                        // entry; it does not stop the build.
                        if (pngBytes != null)
                        {
                            connectorPngs[connector.ShortenedAssemblyName] = pngBytes;
                        }
                    }

                    if (connector.ReaderBitMap != null)
                    {
                        byte[] readerPngBytes = _bitmapEncoder.Encode(connector.ReaderBitMap);
                        if (readerPngBytes != null)
                        {
                            readerPngs[connector.ShortenedAssemblyName] = readerPngBytes;
                        }
                    }
                }

                var entry = new CachedConnectorFactory(factoryInstance, connectorPngs, readerPngs);
                // Add is only reached after the re-check under the lock, so no other builder for
                // this tenant can have added an entry in the meantime.
                _cache.Add(tenantId, entry);
                return entry;
            }
            finally
            {
                // Release sits in finally, so a failed scan or encode still frees the semaphore
                // and the next caller can retry the build.
                semaphore.Release();
            }
        }

        /// <summary>
        /// Invalidates the full cache for the current tenant (all connectors).
        /// The cache is keyed by tenant ID, so only the calling tenant's entry is evicted;
        /// other tenants continue to use their cached factories uninterrupted.
        /// </summary>
        /// <returns>Task.</returns>
        public virtual Task InvalidateCache()
        {
            // Removal does not take the build semaphore. A build already running for this tenant
            // can still add its entry after this call returns.
            var tenantId = _tenantProvider.GetTenant().Id.ToString(CultureInfo.InvariantCulture);
            // Only this tenant's catalogue is dropped; the next GetCachedFactory call for the
            // tenant rescans the folder.
            _cache.Remove(tenantId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Invalidates the cache entry for a single connector without discarding all other connectors.
        /// A selective re-scan is performed for the matching connector, the cache is updated in place,
        /// and the function stub assembly is regenerated for this tenant only.
        /// </summary>
        /// <param name="shortenedAssemblyName">The shortenedAssemblyName identifying the connector to invalidate.</param>
        /// <returns>Task.</returns>
        public virtual async Task InvalidateConnector(string shortenedAssemblyName)
        {
            // Runs under the same per-tenant semaphore as GetCachedFactory, so a reload never
            // overlaps a full build for the same tenant.
            var tenant = _tenantProvider.GetTenant();
            var tenantId = tenant.Id.ToString(CultureInfo.InvariantCulture);

            // Acquire the same per-tenant semaphore used by GetCachedFactory to serialise cache builds.
            var semaphore = _tenantBuildLocks.GetOrAdd(tenant.Id, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // With no cached catalogue there is nothing to patch; the next GetCachedFactory
                // call does a full scan that already picks up the new files.
                if (!_cache.TryGetValue(tenantId, out var existing)) return;

                // Build a target matching the connector's shortenedAssemblyName (includes version).
                var target = new ConnectorAssemblyName(shortenedAssemblyName, true);

                // Create a fresh instance that retains all connectors except the one being reloaded,
                // then perform a selective re-scan for just that connector.
                var freshInstance = new ConnectorFactoryInstance(_objectLoaderProvider);
                // Connectors are matched by manufacturer and connector name only, so every loaded
                // version of the target connector is dropped before the rescan.
                foreach (var connector in existing.Factory.Connectors)
                {
                    if (connector.Manufacturer != target.Manufacturer ||
                        connector.ConnectorName != target.ConnectorName)
                    {
                        freshInstance.Connectors.Add(connector);
                    }
                }

                // If the connector's file is gone or fails to load, the fresh catalogue simply
                // lacks it; the failure is only logged.
                await ScanConnectorDirectory(freshInstance, target).ConfigureAwait(false);

                // Rebuild the stub assembly for this tenant with all currently loaded connectors.
                RebuildFunctionCache(freshInstance);

                // Rebuild PNG entries: start from the existing factory's PNG bytes and refresh
                // only the entry for the connector that was reloaded (which may have a new version bitmap).
                var updatedConnectorPngs = new Dictionary<string, byte[]>();
                // Existing icon bytes are copied into new dictionaries, so the old cache entry is
                // left unchanged for any reader still holding it.
                foreach (var kvp in existing.ConnectorPngs)
                    updatedConnectorPngs[kvp.Key] = kvp.Value;

                var updatedReaderPngs = new Dictionary<string, byte[]>();
                foreach (var kvp in existing.ReaderPngs)
                    updatedReaderPngs[kvp.Key] = kvp.Value;

                // Remove stale entries for the reloaded connector.
                updatedConnectorPngs.Remove(shortenedAssemblyName);
                // Removal uses the name as passed in. If the caller's name differs from the stored
                // ShortenedAssemblyName, the old icon entry stays.
                updatedReaderPngs.Remove(shortenedAssemblyName);

                // Re-extract from the freshly scanned connector (match by manufacturer and connector name).
                var reloadedConnector = freshInstance.Connectors
                    .FirstOrDefault(c => c.Manufacturer == target.Manufacturer &&
                                         c.ConnectorName == target.ConnectorName);
                // Null when the rescan found no matching file, in which case the connector ends up
                // with no icons.
                if (reloadedConnector != null)
                {
                    if (reloadedConnector.ConnectorBitMap != null)
                    {
                        byte[] pngBytes = _bitmapEncoder.Encode(reloadedConnector.ConnectorBitMap);
                        if (pngBytes != null)
                            updatedConnectorPngs[reloadedConnector.ShortenedAssemblyName] = pngBytes;
                    }

                    if (reloadedConnector.ReaderBitMap != null)
                    {
                        byte[] readerPngBytes = _bitmapEncoder.Encode(reloadedConnector.ReaderBitMap);
                        if (readerPngBytes != null)
                            updatedReaderPngs[reloadedConnector.ShortenedAssemblyName] = readerPngBytes;
                    }
                }

                var updatedEntry = new CachedConnectorFactory(freshInstance, updatedConnectorPngs, updatedReaderPngs);

                // Replace the cache entry — remove first so Add succeeds even if entry exists.
                _cache.Remove(tenantId);
                _cache.Add(tenantId, updatedEntry);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Loads addin - without initializing the metadata extender.
        /// </summary>
        /// <param name="connectorFileName"></param>
        /// <returns>AssemblyConnectorModel.</returns>
        public AssemblyConnectorModel LoadAddin(string connectorFileName)
        {
            // Failures are logged and then rethrown unchanged, so the caller still sees the
            // original exception.
            try
            {
                IConnectorByRuntimeLoader connectorByRuntimeLoader = _connectorByRuntimeLoaderFactory.CreateLoader(connectorFileName);
                return connectorByRuntimeLoader.LoadAddin(false);
            }
            catch (Exception loadException)
            {
                // Log error and ignore any exceptions logging the error.
                Utils.AsyncUtils.AsyncHelpers.RunSync(async () => { await LogLoadError(connectorFileName, loadException); });

                // Rethrow Exception
                throw;
            }
        }

        /// <summary>
        /// Loads addin - with initializing the metadata extender.
        /// </summary>
        /// <param name="connectorFileName"></param>
        /// <returns>AssemblyConnectorModel.</returns>
        public AssemblyConnectorModel LoadAddinWithCustomExtender(string connectorFileName)
        {
            // Unlike LoadAddin, this method does not log load failures; any exception goes
            // straight to the caller.
            IConnectorByRuntimeLoader connectorByRuntimeLoader = _connectorByRuntimeLoaderFactory.CreateLoader(connectorFileName);
            return connectorByRuntimeLoader.LoadAddin(true);
        }

        /// <summary>
        /// Gets the extender.
        /// </summary>
        /// <param name="connectorPath">The connector path.</param>
        /// <param name="connectorModel">The connector model.</param>
        /// <returns>ICustomMetaExtender.</returns>
        /// <exception cref="CustomConnectorLoadException"></exception>
        public Pelrobex.Connectors.ICustomMetaExtender GetExtender(string connectorPath, ConnectorModel connectorModel)
        {
            // Fails before any loader is created if the model does not report the presenter
            // interface.
            ExceptionExtensions.Check<CustomConnectorLoadException>(connectorModel.ImplementsPresenter,
                ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, connectorPath,
                nameof(ICustomMetaExtender));
            try
            {
                var loader = _connectorByRuntimeLoaderFactory.CreateLoader(connectorPath);
                return loader.GetExtender(connectorModel);
            }
            catch (Exception e)
            {
                // Only the message of the original exception is kept; it is not passed on as the
                // inner exception.
                throw new CustomConnectorLoadException(string.Format(
                    ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, connectorPath, nameof(ICustomMetaExtender), e.Message));
            }
        }

        /// <summary>
        /// Loads the reader.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="tfmDef"></param>
        /// <param name="systemConnectorDTO"></param>
        /// <param name="designMode"></param>
        /// <returns>IConnectorReader.</returns>
        public IConnectorReader LoadReader(string assemblyName, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO,
            bool designMode)
        {
            var loader = _connectorByRuntimeLoaderFactory.CreateLoader(assemblyName);
            return loader.LoadConnectorReader(tfmDef, systemConnectorDTO, designMode);
        }

        /// <summary>
        /// Loads the transform process.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="tfmDef"></param>
        /// <param name="systemConnectorDTO"></param>
        /// <param name="designMode"></param>
        /// <param name="errorAction"></param>
        /// <param name="updateOperation"></param>
        /// <returns>ITransformProcess.</returns>
        public ITransformProcess LoadTransformProcess(string assemblyName, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO,
            bool designMode, eTransformErrorAction errorAction, eERPUpdateOperation updateOperation)
        {
            var loader = _connectorByRuntimeLoaderFactory.CreateLoader(assemblyName);
            return loader.LoadTransformProcess(tfmDef, systemConnectorDTO, designMode, errorAction, updateOperation);
        }

        /// <summary>
        /// Scans the directories.
        /// </summary>
        /// <param name="factoryInstance">The factory instance.</param>
        private async Task ScanDirectories(ConnectorFactoryInstance factoryInstance)
        {
            // The stub assembly is rebuilt only after the whole folder has been scanned, so it
            // reflects every connector that loaded.
            await ScanAddinDirectory(factoryInstance);
            RebuildFunctionCache(factoryInstance);
        }

        private async Task ScanAddinDirectory(ConnectorFactoryInstance factoryInstance)
        {
            string addinFolder = _configurationProvider.AddinDirectory;
            // A missing add-in folder yields an empty catalogue rather than an error.
            if (!_fileSystem.Directory.Exists(addinFolder)) return;

            string[] files = _fileSystem.Directory.GetFiles(addinFolder, CONNECTOR_FILE_PATTERN);

            foreach (string connectorFileName in files)
            {
                try
                {
                    IConnectorByRuntimeLoader connectorByRuntimeLoader = _connectorByRuntimeLoaderFactory.CreateLoader(connectorFileName);
                    // A null loader means the factory did not produce one for this file, and the
                    // file is skipped without logging.
                    if (connectorByRuntimeLoader == null) continue;

                    connectorByRuntimeLoader.LoadAddin(factoryInstance);
                }
                catch (Exception loadException)
                {
                    await LogLoadError(connectorFileName, loadException);
                }
            }
        }

        /// <summary>
        /// Scans only the file system for the specific connector identified by target.
        /// Used by InvalidateConnector to avoid re-registering all connectors.
        /// </summary>
        /// <param name="factoryInstance">The factory instance that already contains all pre-loaded connectors.</param>
        /// <param name="target">The connector assembly name to reload.</param>
        private async Task ScanConnectorDirectory(ConnectorFactoryInstance factoryInstance, ConnectorAssemblyName target)
        {
            string addinFolder = _configurationProvider.AddinDirectory;
            if (!_fileSystem.Directory.Exists(addinFolder)) return;

            string[] files = _fileSystem.Directory.GetFiles(addinFolder, CONNECTOR_FILE_PATTERN);

            foreach (string connectorFileName in files)
            {
                string fileNameWithoutExtension = _fileSystem.Path.GetFileNameWithoutExtension(connectorFileName);
                // File names that cannot be parsed as connector assembly names are skipped here.
                // The full scan has no such check.
                if (!ConnectorAssemblyName.CanParse(fileNameWithoutExtension, false)) continue;

                var connectorAssemblyName = new ConnectorAssemblyName(fileNameWithoutExtension, false);
                // Any version of the target connector found on disk is loaded, because the version
                // part of the name is not compared.
                if (connectorAssemblyName.Manufacturer != target.Manufacturer ||
                    connectorAssemblyName.ConnectorName != target.ConnectorName)
                    continue;

                try
                {
                    IConnectorByRuntimeLoader connectorByRuntimeLoader =
                        _connectorByRuntimeLoaderFactory.CreateLoader(connectorFileName);
                    if (connectorByRuntimeLoader == null) continue;

                    connectorByRuntimeLoader.LoadAddin(factoryInstance);
                }
                catch (Exception loadException)
                {
                    await LogLoadError(connectorFileName, loadException);
                }
            }
        }

        private async Task LogLoadError(string connectorFileName, Exception loadException)
        {
            // Logging errors are swallowed so a failing logger never hides or replaces the
            // original load failure.
            try
            {
                // Build error message.
                string errorMessage = loadException.Message;
                if (loadException.InnerException != null)
                {
                    // Only one level of inner exception is added, e.g. "Load failed : File not
                    // found".
                    errorMessage += $" : {loadException.InnerException.Message}";
                }
                string connectorName = _fileSystem.Path.GetFileNameWithoutExtension(connectorFileName);
                await _connectorLoadLogger.LogConnectorLoad(connectorName, errorMessage);
            }
            catch (Exception)
            {
                // Ignore any exceptions logging to the log file.
            }
        }

        /// <summary>
        /// Generates the function stub assembly for the calling tenant from all currently
        /// loaded connectors.  Called after any cache rebuild.
        /// </summary>
        /// <param name="factoryInstance">The factory instance whose connectors drive the stubs.</param>
        private void RebuildFunctionCache(ConnectorFactoryInstance factoryInstance)
        {
            // Functions are flattened across every version of every connector. A connector with no
            // versions adds nothing.
            var allFunctions = factoryInstance.Connectors
                .SelectMany(c => c.Versions.SelectMany(v => v.Functions)).ToList();

            var stubBuilder = new FunctionStubBuilder();
            // The stub assembly is written under the configuration directory on every full build
            // and every single-connector reload.
            stubBuilder.BuildCacheAssembly(allFunctions, _configurationProvider.ConfigDirectory, _configurationServices);
        }
    }
}
