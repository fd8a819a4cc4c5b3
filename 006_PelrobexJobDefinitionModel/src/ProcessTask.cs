#nullable disable
namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Wire DTO for an external process transform node: Command,
    /// WorkingDirectory, MaxProcesses, and impersonation (UserId / Domain /
    /// Password).
    /// </summary>
    public class ProcessTask
    {
        public string Command          { get; set; }
        public string WorkingDirectory { get; set; }
        /// <summary>
        /// MaxProcesses has no initializer and is 0 when the client does not send it.
        /// </summary>
        public int    MaxProcesses     { get; set; }
        /// <summary>
        /// UserId, Domain and Password are separate strings that together make up the impersonation
        /// account.
        /// </summary>
        public string UserId           { get; set; }
        public string Domain           { get; set; }
        public string Password         { get; set; }
    }
}
