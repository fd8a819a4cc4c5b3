/*
 * Two record types: one carries a tab index, the other carries no data.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record ChangeTabAction
{
    public int TabIndex { get; init; }

    /// <summary>
    /// Without an object initializer, TabIndex stays at its default of 0.
    /// </summary>
    public ChangeTabAction()
    {
    }

    public ChangeTabAction(int tabIndex)
    {
        TabIndex = tabIndex;
    }
}

public record RefreshDesignPaletteAction() {}
