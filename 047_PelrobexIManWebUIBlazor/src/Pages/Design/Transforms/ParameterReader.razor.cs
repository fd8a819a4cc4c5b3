using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The parameter reader transform editor.
/// </summary>
public class ParameterReader : ReaderEditorBase
{
    /// <summary>
    /// An empty parameter setup is not initialized automatically.
    /// </summary>
    protected override bool SupportsFooterAutoDetect => false;
}
