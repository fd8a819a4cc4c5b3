/*
 * Fetches the selectable text encodings from the server and lets the user pick one by its web
 * name. On initialization the list is loaded through the "authorizedClient" HTTP client, and the
 * parent is told whether the current Value's encoding has a byte order mark. When the selection
 * changes, Value is updated and the parent gets the BOM flag first, then the new value. Reader
 * instances get an extra auto-detect entry at the top of the list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Extensions;
using Pelrobex.JobDefinition.Model.Encodings;
using Pelrobex.JobDefinition.Model.Extensions;
using Pelrobex.JobDefinition.Model.Formats;
using Pelrobex.JobDefinition.Model.Jobs;
using Pelrobex.JobDefinition.Model.Reader;
using Pelrobex.JobDefinition.Model.Resources;
using Pelrobex.JobDefinition.Model.Results;
using Pelrobex.JobDefinition.Model.Translations;
using Pelrobex.JobDefinition.Model.Writer;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class EncodingSelector
    {
        public const string AUTO_DETECT_VALUE = "autodetect";
        private const string ENCODINGS_URL = "integration/encodings";
        private const string AUTO_DETECT_DISPLAY = "Auto Detect";
        /// <summary>
        /// Stays null until LoadEncodings completes, and SelectionHasBom returns false while it is
        /// null.
        /// </summary>
        private List<EncodingDto> _encodings = null;

        [Inject]
        protected IHttpClientFactory HttpClientFactory { get; set; }

        [Parameter]
        public string Value { get; set; } = String.Empty;

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public bool Enabled { get; set; }

        [Parameter]
        public bool IsReader { get; set; }

        [Parameter]
        public EventCallback<bool> SelectionHasBomChanged { get; set; }

        public bool SelectionHasBom
        {
            get
            {
                // Matches Value against WebName, and false is returned when nothing matches. For
                // example, "autodetect" matches the inserted entry whose HasBom is false.
                return _encodings?.FirstOrDefault(x => x.WebName == Value)?.HasBom ?? false;
            }
        }

        private async Task LoadEncodings()
        {
            var encodings = new List<EncodingDto>();

            try
            {
                var client = HttpClientFactory.CreateClient("authorizedClient");

                // A failed request or a null body leaves the list empty instead of throwing.
                var loaded = await client.GetFromJsonAsync<List<EncodingDto>>(ENCODINGS_URL);

                if (loaded != null)
                    encodings = loaded;
            }
            catch (Exception ex)
            {
                // The error is only logged to the console, so the component still renders with an
                // empty list, or with just the auto-detect entry for readers.
                Console.WriteLine($"Error loading encodings: {ex.Message}");
            }

            if (IsReader)
            {
                // Inserted at index 0 so it appears first, and only after loading, so a failed
                // fetch still offers it.
                encodings.Insert(0, new EncodingDto { WebName = AUTO_DETECT_VALUE, DisplayName = AUTO_DETECT_DISPLAY, HasBom = false });
            }

            _encodings = encodings;
        }

        private async Task OnValueChanged(ChangeEventArgs<string, EncodingDto> args)
        {
            if (args.Value != Value)
            {
                // Value is set before the BOM flag is raised because SelectionHasBom reads Value.
                this.Value = args.Value;
                await SelectionHasBomChanged.InvokeAsync(SelectionHasBom);
                await ValueChanged.InvokeAsync(args.Value);
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadEncodings();
            // Gives the parent the BOM flag for the Value it passed in.
            await SelectionHasBomChanged.InvokeAsync(SelectionHasBom);
        }
    }
}
