/*
 * Says whether an opened job definition came from a save or an autosave; Undefined, being zero, is
 * the default.
 */
namespace Pelrobex.JobDefinition
{
  public enum JobDefinitionOpenFileType
  {
    Undefined,
    Saved,
    Autosaved
  }
}
