/*
 * Immutable record pairing a navigation target string with a flag choosing whether changes are
 * saved; the flag defaults to false.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record DiagramNavigateAwayAction
{
	public string NavigationTarget { get; init; } = null!;
	public bool SaveChanges { get; init; }

	public DiagramNavigateAwayAction()
	{
	}

	public DiagramNavigateAwayAction(string navigationTarget, bool saveChanges)
	{
	    NavigationTarget = navigationTarget;
	    SaveChanges = saveChanges;
	}
}
