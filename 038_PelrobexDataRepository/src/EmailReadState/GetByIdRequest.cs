/*
 * Immutable request for one email read state, named by JobId and TfmHash; GetByIdHandler answers
 * it with a DTO or null.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.EmailReadState;

namespace Pelrobex.Data.Repository.EmailReadState
{
    [Serializable]
    public class GetByIdRequest : IRequest<EmailReadStateDto>
    {
        public GetByIdRequest(string jobId, string tfmHash)
        {
            JobId = jobId;
            TfmHash = tfmHash;
        }
        
        public string JobId { get; }
        
        public string TfmHash { get; }
    }
}
