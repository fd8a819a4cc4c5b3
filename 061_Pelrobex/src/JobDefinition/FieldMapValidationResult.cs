/*
 * Collects the outcome of checking a field map: missing fields that can be added, extra fields
 * that can be removed, and hard errors; each list starts empty.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition
{
  public class FieldMapValidationResult
  {
    public FieldMapValidationResult()
    {
      AddableMissing = new List<AddableMissingField>();
      RemovableExtras = new List<RemovableExtraField>();
      HardErrors = new List<JobDefinitionException>();
    }

    public List<AddableMissingField> AddableMissing { get; }
    public List<RemovableExtraField> RemovableExtras { get; }
    public List<JobDefinitionException> HardErrors { get; }
  }
}
