/*
 * Gathers a transform's reader type code, options, IO controller settings, record rows and
 * namespace declarations in one object.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// Full aggregated state of one transform's reader.
/// </summary>
public class ReaderSetupDto
{
    public string TransformHash { get; set; } = null!;

    public int ReaderType { get; set; }

    public Dictionary<string, string> Options { get; set; } = new();

    public IOControllerDto IOController { get; set; } = null!;

    public List<ReaderRecordDto> Records { get; set; } = new();

    /// <summary>
    /// Starts null, not empty: null! only silences the nullable warning until a value is set.
    /// </summary>
    public List<string> NamespaceDeclarations { get; set; } = null!;
}
