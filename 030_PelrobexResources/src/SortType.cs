namespace Pelrobex.Resources;

/// <summary>
/// Direction of a sort key; stored as its number in the sort transform's field attribute.
/// </summary>
public enum SortType
{
    Ascending = 0,
    Descending = 1
}
