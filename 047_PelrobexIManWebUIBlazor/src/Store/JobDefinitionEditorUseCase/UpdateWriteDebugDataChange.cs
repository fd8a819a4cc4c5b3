/*
 * Immutable record carrying one boolean setting that defaults to false.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateWriteDebugDataChange
{
	public bool WriteDebugData { get; init; }

	public UpdateWriteDebugDataChange()
	{
	}

	public UpdateWriteDebugDataChange(bool writeDebugData)
	{
	    WriteDebugData = writeDebugData;
	}
}
