using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class CounterMaterialisation : ComponentBase
    {

        [Parameter]
        public CounterDto Counter { get; set; }

        private const char COUNTER_PAD = '0';

        /// <summary>
        /// Pads the starting value up to the counter length. The padding ignores the prefix and
        /// suffix, so with length 5, prefix "A" and value 42 the result is "A00042".
        /// </summary>
        private string CounterMaterilisation => $"{Counter.Prefix}{Counter.StartingValue.ToString().PadLeft(Counter.CounterLength, COUNTER_PAD)}{Counter.Suffix}";

        /// <summary>
        /// Compares the unpadded digits plus prefix and suffix against Length. Count 42, "A" and
        /// "B" give 4, so the result is valid when Length is at least 4.
        /// </summary>
        private bool CounterIsValidLength => (Counter.StartingValue.ToString().Length + (Counter.Prefix ?? string.Empty).Length + (Counter.Suffix ?? string.Empty).Length) <= Counter.CounterLength;
    }
}
