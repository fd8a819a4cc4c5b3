/*
 * Carries the job id that a client sends to join a group.
 */
namespace Pelrobex.LogService.Dequeue.Model;

public class SignalRGroup
{

    public string? JobId { get; set; }

}
