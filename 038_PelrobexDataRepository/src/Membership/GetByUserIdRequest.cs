/*
 * Carries the UserId to look up and returns a user DTO; the constructor's argument is stored as
 * UserId.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using MediatR;
    using Model.Membership;

    [System.Serializable]
    public class GetByUserIdRequest : IRequest<UserDto>
    {
        public GetByUserIdRequest(string userName)
        {
            this.UserId = userName;
        }

        public string UserId { get; }
    }
}
