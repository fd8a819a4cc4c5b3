/*
 * Parameterless MediatR request for the current user's UserOptionsDto, answered by GetHandler.
 */
using MediatR;
using Pelrobex.Data.Model.UserOptions;

namespace Pelrobex.Data.Repository.UserOptions
{
    [System.Serializable]
    public class GetRequest : IRequest<UserOptionsDto> { }
}
