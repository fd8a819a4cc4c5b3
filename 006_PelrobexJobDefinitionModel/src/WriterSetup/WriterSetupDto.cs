using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

public class WriterSetupDto
{
    public string TransformHash { get; set; } = null!;

    public int WriterType { get; set; }

    public Dictionary<string, string> Options { get; set; } = null!;

    public List<string> NamespaceDeclarations { get; set; } = null!;

    /// <summary>
    /// Nullable, unlike the other members, so callers must handle a writer with no commit section.
    /// </summary>
    public WriterCommitDto? Commit { get; set; }

    public IOControllerDto IOController { get; set; } = null!;

    /// <summary>
    /// Every non-null member here is assigned with null!, so the builder must set all of them.
    /// </summary>
    public List<WriterRecordDto> Records { get; set; } = null!;
}
