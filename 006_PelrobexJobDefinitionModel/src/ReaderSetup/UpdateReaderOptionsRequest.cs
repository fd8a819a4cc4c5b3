using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// This is a full request, hash, options and ns decls replace entire stored state.
/// </summary>
public class UpdateReaderOptionsRequest
{
    /// <summary>
    /// Non-nullable here, unlike the other update requests, so a missing hash breaks the declared
    /// contract.
    /// </summary>
    public string TransformHash { get; set; } = null!;

    public Dictionary<string, string>? Options { get; set; }

    public List<string>? NamespaceDeclarations { get; set; }
}
