/*
 * Shows the lookup table maintenance page: a drop-down of lookup tables and a grid of the selected
 * table's entries, which are edited in a dialog. OnInitializedAsync loads the tables into
 * LookupTableContext.FilteredLookupTables, which the drop-down binds to. After the first render in
 * which the drop-down has items, OnAfterRenderAsync makes sure the context's current lookup is one
 * of them and refreshes the grid once. Later drop-down changes set the current lookup and refresh
 * the grid, whose rows come through the LookupEntryDataManager adaptor. The current lookup also
 * titles the value column and is passed to each edit form.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Legacy;
using Pelrobex.IManWebUI.Blazor.Store;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    [Route("/Setup/LookupTableMaintenancePage")]
    public partial class LookupTableMaintenancePage : ComponentBase
    {
        /// <summary>
        /// The context holds the shared state read by the drop-down, the value column header and
        /// the edit dialog. SetCurrentLookup changes it.
        /// </summary>
        [Inject]
        public LookupTableContext LookupTableContext { get; set; }
        /// <summary>
        /// This data manager supplies the table list read in OnInitializedAsync.
        /// </summary>
        [Inject]
        public LookupTableDataManager LookupTableDataManager { get; set; }
        /// <summary>
        /// The value column is titled with the table's value label, and shows "Value" when
        /// there is no current lookup or it has no value label.
        /// </summary>
        private string ValueColumnHeader => string.IsNullOrEmpty(LookupTableContext.CurrentLookup?.LookupValueLabel) ? "Value" : LookupTableContext.CurrentLookup.LookupValueLabel;
        /// <summary>
        /// Set by the reference capture in BuildRenderTree. OnAfterRenderAsync reads its DataSource
        /// to tell when the list has arrived.
        /// </summary>
        private SfDropDownList<string, LookupTableDto> _lookupTableMaintenanceDropDown;
        /// <summary>
        /// Captured the same way as the drop-down. It stays null until the grid first renders,
        /// which is why the first refresh checks for it.
        /// </summary>
        private SfGrid<LookupEntryDto> _lookupEntryGrid { get; set; } = null;

        /// <summary>
        /// Stays false until a render finds items in the drop-down, which keeps the sync below to
        /// one run per page instance.
        /// </summary>
        private bool _isInitialDropdownBindComplete;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Checked after every render until items appear. A null drop-down or DataSource makes
            // "== true" fail rather than throw.
            if (!_isInitialDropdownBindComplete && _lookupTableMaintenanceDropDown?.DataSource?.Any() == true)
            {
                // Set before any await, so a render triggered meanwhile can't start the sync a
                // second time.
                _isInitialDropdownBindComplete = true; // One time
                var dataSource = _lookupTableMaintenanceDropDown?.DataSource;
                SyncContextToFirstItem(dataSource);
                if (_lookupEntryGrid is not null)
                {
                    // The refresh makes the grid read its entries again, because the current
                    // lookup may have just changed.
                    await _lookupEntryGrid.Refresh();
                }
            }
        }

        /// <summary>The drop-down's tables: those the entity service lists (entityPersistence/LookupTable).</summary>
        protected override async Task OnInitializedAsync()
        {
            // An empty DataManagerRequest carries no paging, sorting or filtering settings.
            var result = await LookupTableDataManager.ReadAsync(new DataManagerRequest());
            // The result may be a DataResult wrapping the rows, or the rows themselves. Anything
            // that isn't an IEnumerable<LookupTableDto> leaves an empty list, so the drop-down
            // never binds to null.
            LookupTableContext.FilteredLookupTables = ((result as DataResult)?.Result ?? result) as IEnumerable<LookupTableDto> ?? new List<LookupTableDto>();
        }

        /// <summary>The first table becomes current unless the context already holds one of the listed tables.</summary>
        private void SyncContextToFirstItem(IEnumerable<LookupTableDto> dataSource)
        {
            // With tables A and B listed and current id B, nothing changes. With current id C, or
            // no current lookup, A becomes current.
            if (dataSource != null && !dataSource.Any(t => t.LookupId == LookupTableContext.CurrentLookupId))
            {
                LookupTableContext.SetCurrentLookup(dataSource.FirstOrDefault());
                // OnAfterRenderAsync does not re-render on its own, so this call is what shows the
                // new selection and column header.
                StateHasChanged();
            }
        }

        #region dropdown

        /// <summary>
        /// Handle change in lookup table dropdown selection
        /// </summary>
        public async Task OnLookupTableMaintenanceDropDownChanged(ChangeEventArgs<string, LookupTableDto> e)
        {
            // Picking the table that is already current does nothing, so the grid is not reloaded
            // needlessly.
            if (e.Value != LookupTableContext.CurrentLookupId)
            {
                // The context is updated before the refresh, so the reload sees the new lookup.
                LookupTableContext.SetCurrentLookup(e.ItemData);
                await _lookupEntryGrid.Refresh();
            }
        }

        #endregion dropdown


        #region grid

        public async Task LookupTableEntryGridActionBeginAsync(ActionEventArgs<LookupEntryDto> args)
        {
            // Only a delete triggers a refresh; other actions go ahead without one.
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Delete)
            {
                await _lookupEntryGrid.Refresh();
            }
        }

        /// <summary>
        /// Every edit dialog shares these settings: 950px wide, closable, draggable and with no
        /// minimum height.
        /// </summary>
        private readonly DialogSettings DialogSettings = new DialogSettings { MinHeight = "0", Width = "950px", ShowCloseIcon = true, AllowDragging = true };

        #endregion grid

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(0, "Lookup Table Maintenance")));
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            builder.OpenComponent<GridContainer>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(0, "div");
                contentBuilder.AddAttribute(1, "class", "row mb-3");
                contentBuilder.OpenElement(2, "div");
                contentBuilder.AddAttribute(3, "class", "col-md-8");
                contentBuilder.OpenComponent<SfDropDownList<string, LookupTableDto>>(4);
                contentBuilder.AddAttribute(5, "ID", "lookupTableMaintenanceDropDown");
                // Both values are bound from the context, so the re-render after
                // SyncContextToFirstItem shows the chosen table.
                contentBuilder.AddAttribute(6, "DataSource", LookupTableContext.FilteredLookupTables);
                contentBuilder.AddAttribute(7, "Value", LookupTableContext.CurrentLookupId);
                contentBuilder.AddAttribute(8, "Placeholder", "Select a lookup table");
                contentBuilder.AddAttribute(9, "FloatLabelType", FloatLabelType.Always);
                contentBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(dropDownBuilder =>
                {
                    dropDownBuilder.OpenComponent<DropDownListFieldSettings>(0);
                    // Each table shows its Description, and its LookupId is the string value
                    // compared with CurrentLookupId.
                    dropDownBuilder.AddAttribute(1, "Text", "Description");
                    dropDownBuilder.AddAttribute(2, "Value", "LookupId");
                    dropDownBuilder.CloseComponent();
                    dropDownBuilder.OpenComponent<DropDownListEvents<string, LookupTableDto>>(3);
                    dropDownBuilder.AddAttribute(4, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<string, LookupTableDto>>(this, OnLookupTableMaintenanceDropDownChanged));
                    dropDownBuilder.CloseComponent();
                }));
                contentBuilder.AddComponentReferenceCapture(11, component => _lookupTableMaintenanceDropDown = (SfDropDownList<string, LookupTableDto>)component);
                contentBuilder.CloseComponent();
                contentBuilder.CloseElement();
                contentBuilder.OpenElement(12, "div");
                contentBuilder.AddAttribute(13, "class", "col-md-4");
                contentBuilder.OpenElement(14, "div");
                contentBuilder.AddAttribute(15, "class", "btn-group");
                contentBuilder.AddAttribute(16, "role", "group");
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();

                // Entries Grid
                contentBuilder.OpenComponent<SfGrid<LookupEntryDto>>(17);
                contentBuilder.AddAttribute(18, "ID", "lookupEntryGrid");
                contentBuilder.AddAttribute(20, "AllowPaging", true);
                contentBuilder.AddAttribute(21, "AllowSorting", true);
                contentBuilder.AddAttribute(22, "AllowFiltering", true);
                contentBuilder.AddAttribute(23, "AllowResizing", true);
                contentBuilder.AddAttribute(24, "ShowColumnMenu", true);
                contentBuilder.AddAttribute(25, "Toolbar", new List<string?> { "Add", "Edit", "Delete" });
                contentBuilder.AddAttribute(26, "EnableHover", true);
                contentBuilder.AddAttribute(27, "Height", "420");
                contentBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    // The rows are the current lookup's entries (entityPersistence/LookupEntry/{lookupId}), none
                    // while no lookup is selected.
                    gridBuilder.OpenComponent<SfDataManager>(13);
                    // The adaptor is given as a type, not an instance, under CustomAdaptor.
                    gridBuilder.AddAttribute(14, "AdaptorInstance", typeof(LookupEntryDataManager));
                    gridBuilder.AddAttribute(15, "Adaptor", Adaptors.CustomAdaptor);
                    gridBuilder.CloseComponent();
                    gridBuilder.OpenComponent<GridEvents<LookupEntryDto>>(0);
                    gridBuilder.AddAttribute(1, "ActionBegin", EventCallback.Factory.Create<ActionEventArgs<LookupEntryDto>>(this, LookupTableEntryGridActionBeginAsync));
                    gridBuilder.CloseComponent();
                    gridBuilder.OpenComponent<GridEditSettings>(2);
                    gridBuilder.AddAttribute(3, "AllowAdding", true);
                    gridBuilder.AddAttribute(4, "AllowDeleting", true);
                    gridBuilder.AddAttribute(5, "AllowEditing", true);
                    gridBuilder.AddAttribute(6, "ShowDeleteConfirmDialog", true);
                    gridBuilder.AddAttribute(7, "Dialog", DialogSettings);
                    // Dialog mode with a Template shows LookupEntryEditForm in the dialog.
                    gridBuilder.AddAttribute(16, "Mode", EditMode.Dialog);
                    gridBuilder.AddAttribute(17, "Template", (RenderFragment<object>)(entry => formBuilder =>
                    {
                        formBuilder.OpenComponent<LookupEntryEditForm>(0);
                        // The row arrives as an object, and the "as" cast passes null for anything
                        // that isn't a LookupEntryDto.
                        formBuilder.AddAttribute(1, "Entry", entry as LookupEntryDto);
                        // The form receives the whole current lookup, read when the template
                        // renders.
                        formBuilder.AddAttribute(2, "TableDefinition", LookupTableContext.CurrentLookup);
                        formBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                    gridBuilder.OpenComponent<GridPageSettings>(8);
                    // The first page shows 12 rows, and the pager offers 12, 24, 48 or 96.
                    gridBuilder.AddAttribute(9, "PageSize", 12);
                    gridBuilder.AddAttribute(10, "PageSizes", new List<int?> { 12, 24, 48, 96 });
                    gridBuilder.CloseComponent();
                    gridBuilder.OpenComponent<GridColumns>(11);
                    gridBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(columnsBuilder =>
                    {
                        columnsBuilder.OpenComponent<GridColumn>(0);
                        columnsBuilder.AddAttribute(1, "HeaderText", "Key");
                        columnsBuilder.AddAttribute(2, "Field", "LookupKey");
                        // LookupKey is the grid's primary key, which it uses to identify rows for
                        // edits and deletes.
                        columnsBuilder.AddAttribute(8, "IsPrimaryKey", true);
                        columnsBuilder.AddAttribute(3, "Width", "120");
                        columnsBuilder.CloseComponent();
                        columnsBuilder.OpenComponent<GridColumn>(4);
                        columnsBuilder.AddAttribute(5, "HeaderText", ValueColumnHeader);
                        // Only the lookup value is shown as a column, titled by ValueColumnHeader.
                        columnsBuilder.AddAttribute(6, "Field", "LookupResult");
                        columnsBuilder.AddAttribute(7, "Width", "250");
                        columnsBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }));
                // The capture gives the handlers above the grid instance they refresh.
                contentBuilder.AddComponentReferenceCapture(29, component => _lookupEntryGrid = (SfGrid<LookupEntryDto>)component);
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
