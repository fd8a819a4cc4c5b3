/*
 * Request to delete one basic-auth record by id; DeleteHandler answers true when the record was
 * found and deleted.
 */
using MediatR;


namespace Pelrobex.Data.Repository.BasicAuth
{
    // ReSharper disable once UnusedType.Global
    [System.Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string basicAuthId)
        {
            BasicAuthId = basicAuthId;
        }

        public string BasicAuthId { get; }
    }
}
