/*
 * Immutable entry pairing a process task with loading and saving flags and an error message; Empty
 * is one shared instance with every member at its default.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;

public record ProcessTaskEntry
{
	public static readonly ProcessTaskEntry Empty = new ProcessTaskEntry();

	public ProcessTask ProcessTask { get; init; } = null!;

	public bool IsLoading { get; init; }
	public bool IsSaving { get; init; }
	public string ErrorMessage { get; init; } = null!;
}
