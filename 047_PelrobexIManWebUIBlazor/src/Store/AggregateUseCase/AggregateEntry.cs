/*
 * Immutable per-aggregate editor state: the loaded definition, loading and saving flags, the last
 * error message and the calc record the editor should select. Changes are made by copying with
 * init setters.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model;
namespace Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase
{
    public record AggregateEntry
    {
        /// <summary>
        /// Shared starting value with both flags false. Aggregate and ErrorMessage are null here,
        /// because the null! initialisers only silence nullability warnings, and
        /// SelectedCalcRecordId is null as well.
        /// </summary>
        public static readonly AggregateEntry Empty = new();

        private readonly AggregateDefinitionDto _aggregate = null!;
        public AggregateDefinitionDto Aggregate { get => _aggregate; init => _aggregate = value; }
        private readonly bool _isLoading = false;
        public bool IsLoading { get => _isLoading; init => _isLoading = value; }
        private readonly bool _isSaving = false;
        public bool IsSaving { get => _isSaving; init => _isSaving = value; }
        private readonly string _errorMessage = null!;
        public string ErrorMessage { get => _errorMessage; init => _errorMessage = value; }
        /// <summary>The calc record the last change named (a created one), for the editor to select.</summary>
        public string SelectedCalcRecordId { get; init; }
    }
}
