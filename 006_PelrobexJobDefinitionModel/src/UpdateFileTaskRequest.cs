/*
 * Pairs a transform hash with the file task to store.
 */
namespace Pelrobex.JobDefinition.Model
{
	public class UpdateFileTaskRequest
	{
        public string TransformHash { get; set; }
        public FileTask FileTask { get; set; }
    }
}
