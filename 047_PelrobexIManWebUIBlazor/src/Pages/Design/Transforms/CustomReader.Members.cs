using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    /// <summary>
    /// The rest of CustomReader (was missing): its key, the selection taken from the setup and the handlers its
    /// systems, import and option controls call.
    /// </summary>
    public partial class CustomReader
    {
        /// <summary>The editor's own key: its transform.</summary>
        private string StateKey => "CustomReader_" + TransformHash;

        /// <summary>The setup last taken into the controls' values.</summary>
        private Pelrobex.JobDefinition.Model.CustomReader.CustomReaderSetupDto _takenSetup;

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            TakeCustomSetup();
        }

        protected override bool ShouldRender()
        {
            TakeCustomSetup();
            return base.ShouldRender();
        }

        /// <summary>Takes each new setup the store holds into the controls' values.</summary>
        private void TakeCustomSetup()
        {
            var setup = CustomReaderSlot.Setup;
            if (setup == null || ReferenceEquals(setup, _takenSetup))
                return;
            _takenSetup = setup;
            _systemIds = setup.SelectedSystemIds?.ToArray() ?? [];
            _importId = setup.SelectedImportId;
            _selectedConnectorChanged = false;
        }

        private void OnSystemsChanged(string[] systemIds)
        {
            _systemIds = systemIds ?? [];
            Dispatcher.Dispatch(new SetCustomReaderSystemsAction(TransformHash, _systemIds.ToList()));
        }

        private void OnRefreshMetadata()
        {
            _selectedConnectorChanged = false;
            Dispatcher.Dispatch(new RefreshCustomReaderMetadataAction(TransformHash));
        }

        /// <summary>Another export entity replaces the transaction and its fields, so it is confirmed first.</summary>
        private void OnImportSelected(string importId)
        {
            if (importId == _importId)
                return;
            if (string.IsNullOrEmpty(_importId) || _importConfirm == null)
            {
                ChooseImport(importId);
                return;
            }
            _importConfirm.Show(importId);
        }

        private Task ConfirmImportAsync(bool confirmed)
        {
            if (confirmed)
                ChooseImport(_importConfirm.Item);
            return Task.CompletedTask;
        }

        private void ChooseImport(string importId)
        {
            _importId = importId;
            Dispatcher.Dispatch(new SetCustomReaderImportAction(TransformHash, importId));
        }

        /// <summary>Applies a change to a connector option, then saves all the options' values.</summary>
        private void OnSetupChanged(Action change)
        {
            change();
            var values = CustomReaderSlot.Setup?.ReaderOptions?.ToDictionary(o => o.Id, o => o.Value) ?? new Dictionary<string, string>();
            Dispatcher.Dispatch(new UpdateCustomReaderOptionsAction(TransformHash, values));
        }

        /// <summary>An export entity record checked, or unchecked once confirmed (its fields go with it).</summary>
        private void OnEntityChecked(string recordId, bool isChecked)
        {
            if (isChecked || _entityConfirm == null)
                Dispatcher.Dispatch(new ToggleCustomReaderRecordAction(TransformHash, recordId, isChecked));
            else
                _entityConfirm.Show(recordId);
        }

        private Task ConfirmEntityUncheckAsync(bool confirmed)
        {
            if (confirmed)
                Dispatcher.Dispatch(new ToggleCustomReaderRecordAction(TransformHash, _entityConfirm.Item, false));
            return Task.CompletedTask;
        }
    }
}
