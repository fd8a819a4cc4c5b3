/*
 * Holds a path parameter and checks it through an injected IPathValidationService, using the given
 * syntax, relative flag and namespaces. The validation result becomes either an error message or
 * null.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model.PathValidator;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class PathField
    {
        private string _error;

        [Inject] private IPathValidationService PathValidator { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public string Value { get; set; }
        [Parameter] public EventCallback<string> ValueChanged { get; set; }
        [Parameter] public PathValidationSyntax Syntax { get; set; }
        [Parameter] public bool IsRelative { get; set; }
        [Parameter] public IReadOnlyList<string> Namespaces { get; set; }
        [Parameter] public bool Enabled { get; set; }
        public string Error => _error;

        /// <summary>
        /// Returns null when there is nothing to report. An empty Value skips the service call
        /// entirely, and a successful result also yields null.
        /// </summary>
        private async Task<string> ValidateCoreAsync()
        {
            if (string.IsNullOrEmpty(Value))
            {
                return null;
            }

            ValidationResult result = await PathValidator.ValidateAsync(Value, Syntax, IsRelative, Namespaces);
            if (result.IsSuccess)
            {
                return null;
            }

            // A failed result with no exception text gets a fixed message saying the service is
            // unavailable, so a failure never reads as success.
            return string.IsNullOrEmpty(result.Exception)
                ? "The path could not be validated: the validation service is unavailable."
                : result.Exception;
        }
    }
}
