/*
 * Immutable record carrying one transform-failure enum value, which is the enum's zero value
 * unless supplied.
 */
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateTransformFailureChange
{
	public eTransformFailure TransformFailure { get; init; }

	public UpdateTransformFailureChange()
	{
	}

	public UpdateTransformFailureChange(eTransformFailure transformFailure)
	{
	    TransformFailure = transformFailure;
	}
}
