using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Localization;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// One read or write mapping with a data-driven record model.
/// </summary>
public partial class Map : FieldMapEditorBase
{
    /// <summary>
    /// A fresh capabilities object is built on every read, so changes to one instance do not carry
    /// over.
    /// </summary>
    protected override FieldMapCapabilities DefaultCapabilities => FieldMapCapabilities.RenamableFields | FieldMapCapabilities.SelectableFields;

    /// <summary>
    /// Row additions are not offered.
    /// </summary>
    protected override bool AllowRowAdditions => false;
}
