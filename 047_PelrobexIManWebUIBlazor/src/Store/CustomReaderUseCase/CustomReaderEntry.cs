/*
 * Per-transform custom reader state: loaded setup, loading and busy flags, and an error message.
 */
using Pelrobex.JobDefinition.Model.CustomReader;

namespace Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase
{
    public record CustomReaderEntry
    {
        /// <summary>
        /// One shared default; its init-only properties keep it unchanged, so variations must be
        /// new copies, e.g. via a with-expression.
        /// </summary>
        public static readonly CustomReaderEntry Empty = new();

        public CustomReaderSetupDto? Setup { get; init; }

        public bool IsLoading { get; init; }

        public bool IsBusy { get; init; }

        public string ErrorMessage { get; init; }
    }
}
