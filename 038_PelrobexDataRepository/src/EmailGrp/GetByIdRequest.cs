/*
 * Names the email group to load; ThrowNoMatch defaults to true and is passed on to the repository
 * lookup.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.EmailGrp;

namespace Pelrobex.Data.Repository.EmailGrp
{
    [Serializable]
    public class GetByIdRequest : IRequest<EmailGroupDto>
    {
        public GetByIdRequest(string emailGroupId, bool throwNoMatch = true)
        {
            EmailGroupId = emailGroupId;
            ThrowNoMatch = throwNoMatch;
        }

        public string EmailGroupId { get; }
        public bool ThrowNoMatch { get; }
    }
}
