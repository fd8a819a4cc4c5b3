/*
 * Pairs a transform hash with the FtpTask value to store.
 */
namespace Pelrobex.JobDefinition.Model
{
	public class UpdateFtpTaskRequest
	{
        public string TransformHash { get; set; }
        public FtpTask FtpTask { get; set; }
    }
}
