/*
 * Pairs an incoming id with a mapped id at an integer depth.
 */
namespace Pelrobex.JobDefinition.Model;

public class SystemConnectorVisualisationNodeDto
{
    public int Depth { get; set; }
    public string IncomingId { get; set; }
    public string MappedId { get; set; }
}
