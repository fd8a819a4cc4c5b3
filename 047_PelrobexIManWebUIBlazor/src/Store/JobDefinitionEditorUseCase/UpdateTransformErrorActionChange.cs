/*
 * Immutable record carrying one transform-error enum value, left at the enum's zero value by the
 * parameterless constructor.
 */
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateTransformErrorActionChange
{
	public eTransformErrorAction TransformErrorAction { get; init; }

	public UpdateTransformErrorActionChange()
	{
	}

	public UpdateTransformErrorActionChange(eTransformErrorAction transformErrorAction)
	{
	    TransformErrorAction = transformErrorAction;
	}
}
