/*
 * Contract for a stage that accepts BaseMessage items asynchronously and signals its finish
 * through Completion once Complete is called.
 */
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Connectors.Salesforce.Model;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    interface IMessageProcessor
    {
        Task Completion { get; }
        void Complete();
        Task SendAsync(BaseMessage message);
    }
}
