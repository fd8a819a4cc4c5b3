using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Pelrobex.Authorization.Client;
using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Components.ReparentTree;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.CustomReader;
using Pelrobex.Log.Client.Http.Blazor;
using Pelrobex.Log.Model;
using Pelrobex.Utils;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    public partial class CustomReader : ReaderEditorBase
    {
        /// <summary>Loads this transform's setup beside the field map.</summary>
        protected override void DispatchLoadActions()
        {
            base.DispatchLoadActions();
            Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase.LoadCustomReaderSetupAction(TransformHash));
        }

        /// <summary>
        /// Intended ceiling on entity tree nodes shown before the full tree is requested.
        /// </summary>
        private const int VISIBLE_ENTITY_LIMIT = 8;

        private const string SET_DATA_SOURCE = "Pelrobex.Ej2FieldSelect.setDataSource";
        private const string REMOVE_DATA_SOURCE = "Pelrobex.Ej2FieldSelect.removeDataSource";

        [Inject]
        private IJSRuntime JS { get; set; }

        private string[] _systemIds;

        private bool _selectedConnectorChanged;

        private string _importId;

        private ConfirmDialog<string> _importConfirm;

        private ConfirmDialog<string> _entityConfirm;

        private bool _showFullEntityTree;

        /// <summary>
        /// Per-instance key derived from StateKey, keeping each reader's JS data source apart from
        /// others on the page.
        /// </summary>
        protected string ImportsKey => StateKey + "_Imports";

        /// <summary>
        /// The Fluxor slot that carries the reader's working state - the setup, its options
        /// and its pending and error statuses.
        /// </summary>
        protected Store.CustomReaderUseCase.CustomReaderEntry CustomReaderSlot
            => EditorSlot?.CustomReader ?? Store.CustomReaderUseCase.CustomReaderEntry.Empty;

        /// <summary>
        /// True while the presenter is pending; the control and refresh button are held
        /// until the metadata has been loaded.
        /// </summary>
        protected bool MetaDataPending => CustomReaderSlot.IsLoading || CustomReaderSlot.IsBusy;

        /// <summary>
        /// True when the settings of a selected connector were changed, so the stored
        /// metadata is stale until it is refreshed.
        /// </summary>
        public bool SelectedConnectorChanged => _selectedConnectorChanged;

        /// <summary>
        /// The failure the slot recorded for the presenter, shown on the reader's setup stage.
        /// </summary>
        public string PresenterError => CustomReaderSlot.Setup?.PresenterError;

        /// <summary>
        /// True when the setup keeps a selection whose connector no longer exists
        /// (<c>IsMissing</c>); the control shows an error until the operator
        /// reselects or removes them.
        /// </summary>
        public bool HasMissingSystems
            => Systems.Exists(s => s.IsMissing);

        /// <summary>
        /// The connector choices for the <c>SYSTEM</c> option. Empty until the setup is loaded.
        /// </summary>
        protected List<CustomReaderSystemDto> Systems
            => CustomReaderSlot.Setup?.Systems ?? new List<CustomReaderSystemDto>();

        /// <summary>The reader's <c>SYSTEM</c> option label, with a default.</summary>
        protected string SystemsLabel
            => CustomReaderSlot.Setup?.ReaderOptions?.Find(o => o.Id == "SYSTEM")?.Label ?? "Source system";

        /// <summary>The reader's <c>ENTITY</c> option label, with a default.</summary>
        protected string EntityLabel
            => CustomReaderSlot.Setup?.ReaderOptions?.Find(o => o.Id == "ENTITY")?.Label ?? "Entity";

        /// <summary>
        /// The export-entity records carried by the setup. Empty until the setup is loaded.
        /// </summary>
        private List<CustomReaderRecordDto> EntityRecords
            => CustomReaderSlot.Setup?.Records ?? new List<CustomReaderRecordDto>();

        /// <summary>
        /// Every read rebuilds nothing but goes through EntityRecords, which returns a fresh empty
        /// list when no setup is loaded, so the count is 0 then.
        /// </summary>
        private int EntityCount => EntityRecords.Count;

        /// <summary>
        /// Projects a new node list on each access; Id is the record's and ParentId links to
        /// another record's, so a parent with no matching record leaves that node without
        /// a shown parent.
        /// </summary>
        private IReadOnlyList<ReparentTreeNode> EntityNodes => EntityRecords.Select(r => new ReparentTreeNode
        {
            Id = r.Id,
            ParentId = r.ParentId,
            Description = r.Description
        }).ToList();

        protected override bool IsHierarchical => true;

        protected override bool SupportsFooterAutoDetect => true;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // Runs after every render, so the push is skipped cheaply unless the imports list
            // instance has changed since the last push.
            await PushImportItemsAsync();
        }

        //
        // The import items are handed to the field select by JS rather than bound as a
        // component parameter. Items are pushed only when the list actually changes.
        //
        private async Task PushImportItemsAsync()
        {
            var imports = CustomReaderSlot.Setup?.Imports;
            // The check is on reference, not contents: a new list with the same items is pushed
            // again, and a list changed in place is never re-pushed. A null list leaves the last
            // pushed items in place on the JS side.
            if (imports == null || ReferenceEquals(imports, _pushedImports))
                return;

            // Recorded before the JS call, so a push that throws is not retried on the next render
            // for the same list.
            _pushedImports = imports;

            try
            {
                await JS.InvokeVoidAsync(SET_DATA_SOURCE, ImportsKey, imports);
            }
            catch(JSDisconnectedException)
            {
                //
                // A push can land after the circuit was torn down; that is expected.
                //
            }
        }

        /// <summary>
        /// Only the disposing path talks to JS; the base disposal always runs after, whether or not
        /// the removal succeeded.
        /// </summary>
        protected override async ValueTask DisposeAsyncCore(bool disposing)
        {
            if(disposing)
            {
                //
                // Release the field select's data source. A circuit already torn down is
                // expected and ignored.
                //
                try
                {
                    // Uses the same key the push used, so the field select and this page must
                    // agree on ImportsKey.
                    await JS.InvokeVoidAsync(REMOVE_DATA_SOURCE, ImportsKey);
                }
                catch(JSDisconnectedException)
                {
                }
            }

            await base.DisposeAsyncCore(disposing);
        }

        /// <summary>
        /// The sequence numbers are fixed per call site so the diff can match elements across
        /// renders; reuse or reorder them and the renderer mismatches components.
        /// </summary>
        private RenderFragment RenderSystems() => builder =>
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "writer-option");
            
            //
            // The option's label, then the MultiSelect with the refresh-metadata button beside it.
            //
            builder.OpenElement(20, "h6");
            builder.AddContent(21, SystemsLabel);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n                    ");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "custom-reader-systems-row");
            builder.OpenComponent(25, typeof(Syncfusion.Blazor.DropDowns.SfMultiSelect<string[], CustomReaderSystemDto>));
            builder.AddComponentParameter(26, "CssClass", "custom-reader-systems");
            builder.AddComponentParameter(27, "DataSource", Systems);
            builder.AddComponentParameter(28, "Value", _systemIds);
            builder.AddComponentParameter(29, "Enabled", SetupEnabled);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string[]>(this, OnSystemsChanged));
            builder.AddComponentParameter(31, "Mode", Syncfusion.Blazor.DropDowns.VisualMode.CheckBox);
            builder.AddComponentParameter(32, "ShowSelectAll", false);
            builder.AddComponentParameter(33, "ShowDropDownIcon", true);
            builder.AddComponentParameter(34, "Placeholder", "Select system(s) to connect to");
            builder.AddAttribute(35, "ChildContent", (RenderFragment)(builder2 => {
                builder2.OpenComponent(36, typeof(Syncfusion.Blazor.DropDowns.MultiSelectFieldSettings));
                builder2.AddComponentParameter(37, "Text", "Label");
                builder2.AddComponentParameter(38, "Value", "Id");
                builder2.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(39, "\r\n                        ");
            
            //
            // Refresh the stored metadata without changing the selection.
            //
            builder.OpenComponent(40, typeof(Syncfusion.Blazor.Buttons.SfButton));
            builder.AddComponentParameter(41, "CssClass", "custom-reader-refresh-metadata");
            builder.AddComponentParameter(42, "IconCss", "fa fa-refresh");
            builder.AddComponentParameter(43, "title", "Refresh MetaData");
            // Disabled while metadata is loading so a second refresh cannot overlap the pending
            // one.
            builder.AddComponentParameter(44, "Disabled", !SetupEnabled || MetaDataPending);
            builder.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRefreshMetadata));
            builder.CloseComponent();
            builder.CloseElement();

            // Only one status line shows at a time, in this priority: loading, then presenter
            // failure, then missing connectors, then changed settings.
            if(MetaDataPending)
            {
                //
                // The connector metadata is still loading.
                //
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "custom-reader-metadata-loading");
                builder.OpenElement(48, "span");
                builder.AddAttribute(49, "class", "custom-reader-metadata-spinner");
                builder.OpenComponent(50, typeof(Syncfusion.Blazor.Spinner.SfSpinner));
                builder.AddComponentParameter(51, "Visible", true);
                builder.AddComponentParameter(52, "Size", "14");
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(53, "\r\n                            ");
                builder.AddMarkupContent(54, "<i>Loading connector metadata&hellip;</i>");
                builder.CloseElement();
            }
            else if(!string.IsNullOrEmpty(PresenterError))
            {
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "custom-reader-presenter-error");
                builder.OpenElement(57, "div");
                builder.AddContent(58, PresenterError);
                builder.CloseElement();
                builder.AddMarkupContent(59, "\r\n                            ");
                builder.AddMarkupContent(60, "<div class=\"custom-reader-presenter-retry\"><i>The entities and fields below could not be loaded. Refresh MetaData to try again.</i></div>");
                builder.CloseElement();
            }
            else if(HasMissingSystems)
            {
                builder.AddMarkupContent(61, "<div class=\"custom-reader-presenter-error\">One or more selected connectors no longer exist. Recreate them in Setup with those Ids, or remove them from the selection.</div>");
            }
            else if(SelectedConnectorChanged)
            {
                builder.AddMarkupContent(62, "<div class=\"custom-reader-metadata-stale\"><i>The settings for a selected connector were changed. Refresh MetaData to reload its entities and fields.</i></div>");
            }

            builder.CloseElement();
            builder.AddMarkupContent(63, "\r\n                ");
            builder.AddMarkupContent(64, "<span class=\"writer-help\">The connector system(s) this reader connects to; the first selection drives the metadata.</span>\r\n\r\n                ");
            
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "writer-option");
            builder.OpenElement(67, "h6");
            builder.AddContent(68, EntityLabel);
            builder.CloseElement();
            builder.AddMarkupContent(69, "\r\n                    ");
            builder.OpenComponent(70, typeof(Ej2FieldSelect));
            builder.AddComponentParameter(71, "CssClass", "custom-reader-import");
            builder.AddComponentParameter(72, "DataSourceKey", ImportsKey);
            builder.AddComponentParameter(73, "AllowCustom", false);
            builder.AddComponentParameter(74, "ValueField", "id");
            builder.AddComponentParameter(75, "TextField", "name");
            builder.AddComponentParameter(76, "Value", _importId);
            builder.AddComponentParameter(77, "ValueChanged", EventCallback.Factory.Create<string>(this, OnImportSelected));
            // A value the confirm step refuses is put back in the control rather than left showing
            // the rejected choice.
            builder.AddComponentParameter(78, "RestoreRefusedValue", true);
            bool importEnabled;
            // The import select is off while setup is disabled, while metadata loads, when no
            // setup exists, or when the setup forbids changing the import.
            if(SetupEnabled && !MetaDataPending)
            {
                CustomReaderSetupDto setup = CustomReaderSlot.Setup;
                importEnabled = setup != null && setup.CanChangeImport;
            }
            else
                importEnabled = false;
            builder.AddComponentParameter(79, "Enabled", importEnabled);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(80, "\r\n                ");
            builder.AddMarkupContent(81, "<span class=\"writer-help\">Changing the export entity deletes the existing transaction and field configuration.</span>");

            var readerOptions = CustomReaderSlot.Setup?.ReaderOptions;
            if(readerOptions != null && readerOptions.Count > 0)
            {
                // Iterates the setup's list directly; the null and empty check above is taken on
                // the same property, so a setup swapped in between renders is read afresh here.
                foreach(var option in CustomReaderSlot.Setup.ReaderOptions)
                {
                    builder.OpenElement(82, "div");
                    builder.AddAttribute(83, "class", "writer-option custom-reader-connector-option");
                    builder.OpenElement(84, "h6");
                    builder.AddContent(85, option.Label);
                    builder.CloseElement();
                    builder.AddMarkupContent(86, "\r\n                            ");
                    builder.OpenComponent(87, typeof(SfTextBox));
                    // The option Id becomes part of a CSS class, so each option's text box can be
                    // styled or located by Id.
                    builder.AddComponentParameter(88, "CssClass", "custom-reader-option-" + option.Id);
                    builder.AddComponentParameter(89, "Value", option.Value);
                    // Gated on IsBusy rather than MetaDataPending, so these boxes also lock during
                    // other slot work.
                    builder.AddComponentParameter(90, "Enabled", SetupEnabled && !CustomReaderSlot.IsBusy);
                    // The lambda captures this loop's option, so each box writes back only to its
                    // own option through OnSetupChanged.
                    builder.AddComponentParameter(91, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OnSetupChanged(() => option.Value = value)));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }

            // The general slot error shows after all options and independently of the presenter
            // error above.
            if(!string.IsNullOrEmpty(CustomReaderSlot.ErrorMessage))
            {
                builder.OpenElement(92, "div");
                builder.AddAttribute(93, "class", "custom-reader-error");
                builder.AddContent(94, CustomReaderSlot.ErrorMessage);
                builder.CloseElement();
            }
        };

        /// <summary>
        /// Last imports list sent to JS; null until the first push, so the first non-null list is
        /// always sent.
        /// </summary>
        private List<CustomReaderImportDto> _pushedImports;
    }
}
