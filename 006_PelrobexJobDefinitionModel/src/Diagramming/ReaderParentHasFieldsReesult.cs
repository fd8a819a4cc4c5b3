/*
 * Wraps one boolean, HasFields, as a response body.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class ReaderParentHasFieldsReesult
    {
        public bool HasFields
        {
            get;
            set;
        }
    }
}
