using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

public class WriterSetupDto
{
    public string TransformHash { get; set; } = null!;

    public int WriterType { get; set; }

    public Dictionary<string, string> Options { get; set; } = new();

    public List<string> NamespaceDeclarations { get; set; } = null!;

    /// <summary>
    /// Nullable, unlike the other members, so callers must handle a writer with no commit section.
    /// </summary>
    public WriterCommitDto? Commit { get; set; }

    public IOControllerDto IOController { get; set; } = null!;

    /// <summary>
    /// The options and records start empty and the builder fills them; the other members it sets.
    /// </summary>
    public List<WriterRecordDto> Records { get; set; } = new();
}
