/*
 * Declares one parameterless Evict operation for implementers to provide.
 */
namespace Pelrobex.JobDefinition
{
   public interface IConnectorEvictor
   {
      void                                 Evict();
   }
}
