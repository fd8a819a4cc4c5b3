namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>An option of the Flatten Strict/Lenient join selector.</summary>
public class JoinTypeOption
{
    /// <summary>
    /// True selects a Strict join and false a Lenient one.
    /// </summary>
    public bool Value { get; set; }

    public string Label { get; set; }
}
