/*
 * Asks for the latest connector load log entries, 50 unless set; an empty Assembly means no
 * assembly filter.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.ConnectorLoadLog;

namespace Pelrobex.Data.Repository.ConnectorLoadLog
{
    public class GetLastRecordsRequest : IRequest<IEnumerable<ConnectorLoadLogDto>>, IValidatorRequest
    {
        public const int DEFAULT_NUMBER_OF_RECORDS = 50;
        public int NumberOfRecords { get; set; } = DEFAULT_NUMBER_OF_RECORDS;
        public string Assembly { get; set; } = string.Empty;
    }
}
