using System;

namespace Pelrobex.JobDefinition.Model;

/// <summary>
/// Integration Has AutoSaved Exception
/// </summary>
/// <seealso cref="System.Exception" />
public class IntegrationHasAutoSavedException : Exception
{
    public IntegrationHasAutoSavedException(DateTime savedDate, DateTime autoSavedDate)
    {
        SavedDate = savedDate;
        AutoSavedDate = autoSavedDate;
    }

    /// <summary>
    /// Gets/sets the saved date
    /// </summary>
    /// <value>
    /// The saved date.
    /// </value>
    public DateTime SavedDate { get; set; }

    /// <summary>
    /// Gets/sets the automatic saved date
    /// </summary>
    /// <value>
    /// The automatic saved date.
    /// </value>
    public DateTime AutoSavedDate { get; set; }
}
