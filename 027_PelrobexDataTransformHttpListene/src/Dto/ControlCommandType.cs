/*
 * Lists the control command kinds: endpoint and user updates and deletes, plus job-definition
 * updates.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Dto
{
    public enum ControlCommandType
    {
        EndpointUpdate,
        EndpointDelete,
        UserUpdate,
        UserDelete,

        JobDefinitionUpdate
    }
}
