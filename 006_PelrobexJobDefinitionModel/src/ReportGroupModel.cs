/*
 * Report group data: hash code, group id, email subject and email group, all nullable strings.
 */
namespace Pelrobex.JobDefinition.Model
{
    public class ReportGroupModel
    {
        public string? HashCode { get; set; }
        public string? ReportGroupId { get; set; }
        public string? EmailSubject { get; set; }
        public string? EmailGroup { get; set; }
    }
}
