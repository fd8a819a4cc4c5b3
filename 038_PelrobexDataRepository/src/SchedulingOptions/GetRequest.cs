/*
 * MediatR request with no parameters that asks for the single stored scheduling options record.
 */
using MediatR;
using Pelrobex.Data.Model.SchedulingOptions;
using System;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    [Serializable]
    public class GetRequest : IRequest<SchedulingOptionsDto>
    {
        #region Constructors

        public GetRequest()
        {
        }

        #endregion
    }
}
