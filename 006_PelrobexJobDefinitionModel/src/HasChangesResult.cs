
/*
 * Result that carries one flag saying whether there are changes.
 */
namespace Pelrobex.JobDefinition.Model
{
    public class HasChangesResult
    {
        public bool HasChanges { get; set; }
    }
}
