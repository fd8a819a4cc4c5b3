/*
 * Asynchronously returns an integration instance for a job id through GetAndIncrement.
 */
namespace Pelrobex.Data.Transform.IOC;

using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;

public interface IIntegrationInstanceProvider
{
    Task<IntegrationInstanceDto> GetAndIncrement(string jobId);
}
