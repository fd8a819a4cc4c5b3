namespace Pelrobex.Data.Transform;

/// <summary>
/// Provides the list of supported versions of IMan documents.
/// </summary>
public enum IManDataVersion
{
    /// <summary>
    /// No explicit values: Version1_0 is 0 and Version3_0 is 1, so reordering changes the numbers.
    /// </summary>
    Version1_0,
    Version3_0,
}
