/*
 * Edits the value list of a multi-key lookup set. Typed text is split on the current culture's
 * list separator, and each field is added to LookupMultiKey.Values with a negative temporary Id.
 * When several fields are entered into a set that already has values, they go to a confirmation
 * dialog first. The bool overload then adds them, optionally after removing existing entries with
 * the same text. Entries are rendered as chips.
 */
using System.Globalization;
using System.Linq;
using FluentValidation;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class MultiValueFormControl : FluxorComponent
    {
        [Inject]
        protected IDispatcher Dispatcher { get; set; }

        [Parameter]
        public LookupMultiKeyDto LookupMultiKey { get; set; }

        protected bool IsVisible { get; set; }

        protected string Header { get; set; }
        private ConfirmDialog<List<string>> MultivalueConfirmationDialog;

        private SfTextBox AddNewTextBox;

        protected void AddNewValue(MouseEventArgs args)
        {
            var inputValues = (AddNewTextBox.Value ?? string.Empty).Trim();
            var values = GetValues(inputValues);
            // For example, "a, b" entered into a set that already has values opens the dialog,
            // while a single field, or any input into an empty set, is added at once.
            if (values.Count > 1 && LookupMultiKeyValues.Count > 0)
            {
                MultivalueConfirmationDialog.Show(values);
            }
            else
            {
                values.ForEach(e => AddNewValue(e));
            }
            StateHasChanged();
        }

        private List<string> GetValues(string values)
        {
            var cultureInfo = CultureInfo.CurrentCulture;

            var result = new List<string>();
            // TextFieldParser also trims each field and keeps quoted text whole, so with "," as
            // the separator, red, "x,y" yields red and x,y.
            var listSeparator = cultureInfo.TextInfo.ListSeparator;

            using (TextReader reader = new StringReader(values))
            {
                var csv = new Microsoft.VisualBasic.FileIO.TextFieldParser(reader) { Delimiters = new[] { listSeparator }, TrimWhiteSpace = true };
                while (!csv.EndOfData)
                {
                    result.AddRange(csv.ReadFields());
                }
                return result;
            }
        }

        private int _currentAddCounter;

        private async Task AddNewValue(bool isAdd)
        {
            // False means replace: entries whose text matches a pending value are removed before
            // all pending values are added, so each matching text ends up listed once, with a new
            // Id.
            if (!isAdd)
            {
                // Matches are collected into an array first and then removed by Id.
                var valuesToRemove = LookupMultiKeyValues.Where(e => MultivalueConfirmationDialog.Item.Contains(e.LookupValue)).ToArray();
                LookupMultiKeyValues.RemoveWhere(e => valuesToRemove.Any(e2 => e2.Id == e.Id));
            }

            foreach (var value in MultivalueConfirmationDialog.Item)
            {
                AddNewValue(value);
            }

            StateHasChanged();
            await Task.CompletedTask;
        }

        private HashSet<LookupMultiKeyValueDto> LookupMultiKeyValues => LookupMultiKey.Values;

        private async Task AddNewValue(string value)
        {
            // Decrementing before use gives -1, -2, and so on, so new entries never share an Id
            // with each other during the component's life.
            _currentAddCounter--;

            var valueDto = new LookupMultiKeyValueDto
            {
                Id = _currentAddCounter,
                LookupValue = value
            };

            LookupMultiKeyValues.Add(valueDto);
            await Task.CompletedTask;
            StateHasChanged();
        }

        private void AddValueTextBox(RenderTreeBuilder builder)
        {
            foreach (var item in LookupMultiKeyValues)
            {
                // Sequence numbers stay constant inside the loop, as Blazor's render-tree diffing
                // expects per source position; Value carries the Id as text.
                builder.OpenComponent<ChipItem>(43);
                builder.AddComponentParameter(44, "Text", item.LookupValue);
                builder.AddComponentParameter(45, "Value", item.Id.ToString());
                builder.CloseComponent();
            }
        }
    }
}
