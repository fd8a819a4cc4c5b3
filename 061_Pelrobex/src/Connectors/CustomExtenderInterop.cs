/*
 * Adapts an ICustomMetaExtender to the IMetaDataExtender and ICustomReader interfaces by
 * forwarding each member to the wrapped object. Reader members forward only when the wrapped
 * object is itself an ICustomReader; otherwise they return an empty list or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// This class wraps a custom extender into the connector factory interface.
    /// This allows a dynamically loaded extender to be used in the standard factory framework without
    /// changes to its existing IImportListPresenter interface - hopefully to that interface's eventual
    /// replacement by this interface.
    /// </summary>
    public class CustomExtenderInterop : IMetaDataExtender, ICustomReader
    {
        private readonly ICustomMetaExtender _customExtender;

        public CustomExtenderInterop(ICustomMetaExtender customExtender)
        {
            _customExtender = customExtender;
        }

        public Type ImportEnumType
        {
            // Returns the runtime type of the wrapped extender.
            get { return _customExtender.GetType(); }
        }

        public string SystemId
        {
            get { return _customExtender.ConnectorSettings.SystemId; }
            // Setting replaces the extender's whole ConnectorSettings with the lookup result for
            // the id; the getter then reads SystemId back from those settings.
            set { _customExtender.ConnectorSettings = SystemConnectorLookup.Get(value); }
        }

        public int SystemTypeId
        {
            // Always 0 for wrapped extenders.
            get { return 0; }
        }

        public string PrettifiedImportName
        {
            get
            {
                return _customExtender.PrettifiedConnectorName(CultureInfo.CurrentCulture.Name);
            }
        }

        public MetaDataDocument MetaDataDocument
        {
            get { return _customExtender.MetaDataDocument; }
        }

        public List<SystemImport> GetPermittedImports()
        {
            return _customExtender.PermittedImports;
        }

        public void UpdateRecords(string importId)
        {
            // Selecting an import only sets the extender's ImportType; no records are changed
            // here.
            _customExtender.ImportType = importId;
        }

        public IList<ReaderOption> GetReaderOptions(string language)
        {
            // The wrapped reader is asked with an empty language string, and its result is cast to
            // List<ReaderOption>. Non-reader extenders yield a new empty list.
            if (_customExtender is ICustomReader presenter)
            {
                return (List<ReaderOption>) presenter.GetReaderOptions(string.Empty);
            }
            return new List<ReaderOption>();
        }

        public void ValidateSettings(Pelrobex.JobDefinition.TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
        {
            // Non-reader extenders perform no validation of the settings.
            if (_customExtender is ICustomReader presenter)
            {
                presenter.ValidateSettings(transformDefinition, options, optionValues);
            }
        }

        public ICustomMetaExtender CustomExtender
        {
            get { return _customExtender; }
        }
    }
}
