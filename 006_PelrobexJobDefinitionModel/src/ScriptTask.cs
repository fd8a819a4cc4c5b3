namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Wire DTO for a Script transform node: the script source and
    /// its Timeout.
    /// </summary>
    public class ScriptTask
    {
        public string? Script { get; set; }

        /// <summary>
        /// Timeout has no initializer and is 0 when the client does not send it.
        /// </summary>
        public int Timeout { get; set; }
    }
}
