/*
 * Pairs a transform hash with the email task to store.
 */
namespace Pelrobex.JobDefinition.Model
{
	public class UpdateEmailTaskRequest
	{
        public string TransformHash { get; set; }
        public EmailTask EmailTask { get; set; }
    }
}
