/*
 * Pairs a transform hash with the script task to store.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdateScriptTaskRequest
{
    public string TransformHash { get; set; }
    public ScriptTask ScriptTask { get; set; }
}
