/*
 * Pairs an integer security level with a list of assigned user ids.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

public class UpdateIntegrationSecurityRequest
{
    public int SecurityLevel { get; set; }
    public List<string> AssignedUserIds { get; set; }
}
