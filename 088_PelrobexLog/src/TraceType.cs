/*
 * Format or kind tags passed with each trace record, numbered from zero.
 */
namespace Pelrobex.Log
{
    public enum TraceType
    {
        PlainText = 0,
        Json = 1,
        Xml = 2,
        Csv = 3,
        Grided = 4,
        AuditSummary = 5,
        AuditDetail = 6,
        Header = 7        
    }
}
