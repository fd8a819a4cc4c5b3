namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>The field types' names as the field mapping grid shows them.</summary>
public static class FieldTypeNames
{
    public const string STRING = "String";
    public const string INT = "Integer";
    public const string FLOAT = "Decimal";
    public const string BOOL = "Boolean";
    public const string DATETIME = "Date";
}
