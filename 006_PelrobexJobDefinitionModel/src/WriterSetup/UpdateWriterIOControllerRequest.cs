/*
 * Sets a transform's writer controller type and string properties; Properties defaults to null.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

public class UpdateWriterIOControllerRequest
{
    public string TransformHash { get; set; }
    public int ControllerType { get; set; }
    public Dictionary<string, string> Properties { get; set; }
}
