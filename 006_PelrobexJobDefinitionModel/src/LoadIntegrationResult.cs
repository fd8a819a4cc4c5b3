using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

/// <summary>
/// Load integration resuilt
/// </summary>
public record LoadIntegrationResult
{
    /// <summary>
    /// Gets/sets a value indicating whether [loaded integration has automatic saved].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [loaded integration has automatic saved]; otherwise, <c>false</c>.
    /// </value>
    public bool LoadedIntegrationHasAutosaved { get; set; }

    /// <summary>
    /// Gets/sets a value indicating whether [requested integration has automatic saved].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [requested integration has automatic saved]; otherwise, <c>false</c>.
    /// </value>
    public bool RequestedIntegrationHasAutosaved { get; set; }

    /// <summary>
    /// Gets/sets the job definition model
    /// </summary>
    /// <value>
    /// The job definition model.
    /// </value>
    public JobDefinitionModel JobDefinitionModel { get; set; }

    /// <summary>
    /// Gets/sets the messages.
    /// </summary>
    /// <value>
    /// The messages.
    /// </value>
    public List<string> Messages { get; set; }
}
