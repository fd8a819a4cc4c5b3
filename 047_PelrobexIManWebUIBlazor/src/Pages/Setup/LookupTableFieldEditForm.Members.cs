// Member of LookupTableFieldEditForm that its type drop-down calls and the file does not hold.
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class LookupTableFieldEditForm
{
    /// <summary>A field given a new type starts from that type's default settings, as in the lookup table form.</summary>
    private void CreateDefaultDefinition() => Field.DefinitionObject = LookupTablesEditForm.CreateDefaultDefinition(Field.FieldType);
}
