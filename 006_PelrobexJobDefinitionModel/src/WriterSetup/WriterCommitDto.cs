/*
 * Holds two commit capability flags and an optional list of committable transaction ids.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

public class WriterCommitDto
{
    public bool SupportsCommitNoData { get; set; }

    public bool SupportsCommittableTransaction { get; set; }

    public List<string>? CommittableTransactionIds { get; set; }
}
