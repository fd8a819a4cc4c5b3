/*
 * Lists six log entry kinds, 1 to 6, with no TypeConverter attribute.
 */
namespace Pelrobex.Resources;


public enum LogEntryType
{
    Detail = 1,
    Summary = 2,
    NonTransformSpecific = 3,
    JobStart = 4,
    JobComplete = 5,
    Error = 6
}
