using MediatR;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    /// <summary>
    /// The id travels with the persisted command and is read again when the command is handled.
    /// </summary>
    [System.Serializable] // Needed for Hangfire to persist command, if done asynchronously
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(int customPropertySetId )
        {
            CustomPropertySetId = customPropertySetId;
        }

        public int CustomPropertySetId { get; }
    }
}
