/*
 * Pairs a transform hash with the process task to store.
 */
namespace Pelrobex.JobDefinition.Model
{
	public class UpdateProcessTaskRequest
	{
        public string TransformHash { get; set; }
        public ProcessTask ProcessTask { get; set; }
    }
}
