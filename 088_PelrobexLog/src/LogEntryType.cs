/*
 * Lists the kinds of log entry, numbered from one.
 */
using Pelrobex.Resources;
namespace Pelrobex.Log
{
    #region LogEntryType enumeration
    /// <summary>
    /// Zero, the default value, matches no member; the rest run 2 to 5.
    /// </summary>
    public enum LogEntryType { Detail = 1, Summary, NonTransformSpecific, JobStart, JobComplete }
	#endregion
}
