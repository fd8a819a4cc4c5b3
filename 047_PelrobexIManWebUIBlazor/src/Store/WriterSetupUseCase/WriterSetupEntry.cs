/*
 * Immutable per-transform writer setup whose Setup starts as a new WriterSetupDto rather than
 * null.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    public record WriterSetupEntry
    {
        public static readonly WriterSetupEntry Empty = new();

        public WriterSetupDto Setup { get; init; } = new();
        /// <summary>
        /// While this is true, DataLoaded reports false even if Setup still holds a hash.
        /// </summary>
        public bool IsLoading { get; init; } = false;
        public string? ErrorMessage { get; init; }

        /// <summary>A transform's setup has come back from the service.</summary>
        public bool DataLoaded => !IsLoading && Setup?.TransformHash != null;
    }
}
