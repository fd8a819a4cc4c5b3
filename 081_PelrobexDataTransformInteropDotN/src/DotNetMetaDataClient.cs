/*
 * Serves connector metadata to COM callers. LoadConnector loads an assembly's meta extender once
 * and stores it under the assembly path string; every other method finds it by that same string
 * and reads or sets one of its members. A call for a path that was not loaded throws
 * ArgumentException. Each method logs any exception through UnhandledExceptionLogger and rethrows
 * it, so the COM caller still sees the failure. The isReader flag reaches the lookup but takes no
 * part in it, so one extender answers both reader and writer calls for a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;


namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    /// <summary>
    /// No generated class interface: COM clients reach this class only through
    /// IMetaDataDotNetClient, under the fixed class id and ProgId.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9A44899E-1453-4B8A-BF6F-405645AA1BE8")]
    [ProgId("PelrobexData.MetaDataClient")]
    [ComVisible(true)]
    public class DotNetMetaDataClient : IMetaDataDotNetClient
    {
        /// <summary>
        /// Keyed by the assemblyFile string exactly as given to LoadConnector; the same string must
        /// be passed as assembly later.
        /// </summary>
        private Dictionary<string, IDotNetCustomMetaExtender> _loadedMetaExtenders = new Dictionary<string, IDotNetCustomMetaExtender>();

        public void LoadConnector(string assemblyFile, string addinPath, string assemblyLoadPath)
        {
            try
            {
                // A repeat load of the same path returns early, keeping the first extender and any
                // settings already applied to it.
                if (_loadedMetaExtenders.ContainsKey(assemblyFile))
                {
                    return;
                }

                var resolver = new DefaultAssemblyResolver(addinPath, assemblyLoadPath);
                // Must run before GetExtender so the connector's dependencies resolve; only the
                // first initialisation's paths take effect.
                AssemblyResolver.InitialiseAssemblyResolver(resolver);

                // Passes false for isReader when loading.
                var extender = CustomConnectorDotNetLoader.GetExtender(assemblyFile, false);
                _loadedMetaExtenders.Add(assemblyFile, extender);
            }
            catch (Exception e)
            {
                LogError(e);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        public byte[] ConnectorBitmap(bool isReader, string assembly)
        {
            try
            {
                return GetMetaExtender(isReader, assembly).ConnectorBitmap;
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public string[] CustomRecordAttributes(bool isReader, string assembly)
        {
            try
            {
                return GetMetaExtender(isReader, assembly).CustomRecordAttributes.ToArray();
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public string[] CustomFieldAttributes(bool isReader, string assembly)
        {
            try
            {
                return GetMetaExtender(isReader, assembly).CustomFieldAttributes.ToArray();
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public void SetConnectorSettings(bool isReader, string assembly, SysInterop systemInterop)
        {
            // This mapping runs before the logged call, so an exception while reading
            // systemInterop reaches the caller without being logged.
            var conInfo = new SystemConnectorDTO
                          {
                              SystemId = systemInterop.SystemId,
                              UserId = systemInterop.UserName,
                              Password = systemInterop.Password,
                              Company = systemInterop.CompanyId
                          };

            SetConnectorSettingsInternal(isReader, assembly, conInfo);
        }

        public string GetImportType(bool isReader, string assembly)
        {
            try
            {
                return GetMetaExtender(isReader, assembly).ImportType;
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public string SetImportType(bool isReader, string assembly, string importId)
        {
            try
            {
                var metaExtender = GetMetaExtender(isReader, assembly);
                // The import type is set first, then the document is read for importId.
                metaExtender.ImportType = importId;

                // Only extenders that also implement ICustomReader get the extra company field.
                if (metaExtender is ICustomReader)
                {
                    // For readers, add the dynamic company id field to every record level.
                    foreach (var ra in metaExtender.MetaDataDocument[importId])
                    {
                        // The Contains check stops repeated SetImportType calls from adding the
                        // field twice to a record level.
                        if (!ra.Contains(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD))
                        {
                            ra.Add(new FieldAttributes(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD, GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD, IntManFieldTypeEnum.eString));
                        }
                    }
                }

                // Returns the whole metadata document as XML text, not just the levels for
                // importId.
                return metaExtender.MetaDataDocument.GenerateXmlDocument().OuterXml;
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public string MetaDataDocumentXml(bool isReader, string assembly)
        {
            try
            {
                return GetMetaExtender(isReader, assembly).MetaDataDocument.GenerateXmlDocument().OuterXml;
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public string[] PermittedImportIds(bool isReader, string assembly)
        {
            try
            {
                // Only the Id of each permitted import is returned, in list order.
                return GetMetaExtender(isReader, assembly).PermittedImports.Select(i => i.Id).ToArray();
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        public string PrettifiedConnectorName(bool isReader, string assembly, string language)
        {
            try
            {
                return GetMetaExtender(isReader, assembly).PrettifiedConnectorName(language);
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Internal entry that takes a ready-made DTO; SetConnectorSettings builds one from the COM
        /// record and calls this.
        /// </summary>
        internal void SetConnectorSettingsInternal(bool isReader, string assembly, SystemConnectorDTO connectorSettings)
        {
            try
            {
                GetMetaExtender(isReader, assembly).ConnectorSettings = connectorSettings;
            }
            catch (Exception e)
            {
                LogError(e);
                throw;
            }
        }

        /// <summary>
        /// isReader does not affect the lookup; only the path string does.
        /// </summary>
        private IDotNetCustomMetaExtender GetMetaExtender(bool isReader, string assembly)
        {
            if (_loadedMetaExtenders.TryGetValue(assembly, out var extender))
            {
                return extender;
            }

            throw new ArgumentException($"Connector not loaded [{assembly}].");
        }

        private static void LogError(Exception ex)
        {
            // A new configuration provider is built for each logged error.
            var provider = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            UnhandledExceptionLogger.WriteExceptionToLog(ex, provider);
        }

        public void Dispose()
        {
            // Dispose(bool) has nothing to release here; SuppressFinalize stops the finalizer from
            // running after an explicit Dispose.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        ~DotNetMetaDataClient()
        {
            Dispose(false);
        }
    }
}
