/*
 * Shared base for the email task panels. Parents supply the task, an enabled flag, the POP systems
 * and a change callback. The Set helpers apply an edit and raise OnChanged only when the value
 * differs.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Pop;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    public abstract class EmailPanelBase : ComponentBase
    {
        [Parameter]
        public EmailTask EmailTask { get; set; } = default!;

        [Parameter]
        public bool Enabled { get; set; }

        [Parameter]
        public EventCallback OnChanged { get; set; }

        [Parameter]
        public IEnumerable<PopEssenceDto> PopSystems { get; set; } = default!;

        protected async Task Set<T>(T value, T current, Action<T> apply)
        {
            // Uses the default comparer, so strings are compared ordinally and null equals null;
            // for example, Set("a", "a", apply) returns without calling apply.
            if (EqualityComparer<T>.Default.Equals(value, current))
            {
                return;
            }

            apply(value);
            await OnChanged.InvokeAsync();
        }

        protected Task SetFromSelection<TItem>(ChangeEventArgs<string, TItem> args, string current, Action<string> apply)
        {
            // Changes that were not made by the user, such as a value set in code, are ignored so
            // that they do not raise OnChanged.
            if (!args.IsInteracted)
            {
                return Task.CompletedTask;
            }

            return Set(args.Value, current, apply);
        }
    }
}
