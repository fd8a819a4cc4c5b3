using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public class CounterMaterialisation : ComponentBase
    {

        [Parameter]
        public CounterDto Counter { get; set; }

        private const char COUNTER_PAD = '0';

        /// <summary>
        /// Pads the current count, or the start count when unset, up to Length. The padding ignores
        /// the prefix and suffix, so with Length 5, prefix "A" and count 42 the result is "A00042".
        /// </summary>
        private string CounterMaterilisation => $"{Counter.Prefix}{(Counter.CurrentCount ?? Counter.StartCount).ToString().PadLeft(Counter.Length, COUNTER_PAD)}{Counter.Suffix}";

        /// <summary>
        /// Compares the unpadded digits plus prefix and suffix against Length. Count 42, "A" and
        /// "B" give 4, so the result is valid when Length is at least 4.
        /// </summary>
        private bool CounterIsValidLength => ((Counter.CurrentCount ?? Counter.StartCount).ToString().Length + (Counter.Prefix ?? string.Empty).Length + (Counter.Suffix ?? string.Empty).Length) <= Counter.Length;
    }
}
