/*
 * Result that carries only a success flag, OK.
 */
namespace Pelrobex.JobDefinition.Model
{
    public class GenericResult
    {
        public bool OK { get; set; }
    }
}
