namespace Pelrobex.IManWebUI.Blazor.Components
{
    /// <summary>The mapper's field type display (was missing).</summary>
    public static partial class MergeFieldRecordMapper
    {
        /// <summary>A field type's display text, built once; the number itself where the type has none.</summary>
        private static string FieldTypeDisplay(int dataType) =>
            (_fieldTypeDisplay ??= BuildFieldTypeDisplay()).TryGetValue(dataType, out string text) ? text : dataType.ToString();
    }
}
