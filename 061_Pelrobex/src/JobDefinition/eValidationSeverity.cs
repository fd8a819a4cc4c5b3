/*
 * Validation severity levels; values start at one, so zero is not a named member.
 */
namespace Pelrobex.JobDefinition
{
   public enum eValidationSeverity
   {
      eValidationSeverityError   = 1,
      eValidationSeverityWarning = 2
   }
}
