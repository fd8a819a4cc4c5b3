using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

/// <summary>
/// This is a full request, hash, options and ns decls replace the entire stored state.
/// </summary>
public class UpdateWriterOptionsRequest
{
    /// <summary>
    /// Sent as part of a full replace, so omitting this value clears or fails rather than keeping
    /// the stored one.
    /// </summary>
    public string? TransformHash { get; set; }

    /// <summary>
    /// Replaces the whole stored option set, so options left out of this dictionary are not kept.
    /// </summary>
    public Dictionary<string, string>? Options { get; set; }

    public List<string>? NamespaceDeclarations { get; set; }
}
