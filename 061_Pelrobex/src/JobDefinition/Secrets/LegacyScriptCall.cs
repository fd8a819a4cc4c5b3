using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Secrets
{
    /// <summary>
    /// One legacy script call found in a job: what invokes it and how, for the report.
    /// </summary>
    public sealed class LegacyScriptCall
    {
        /// <summary>
        /// Both values are stored exactly as given, without checking.
        /// </summary>
        public LegacyScriptCall(string kind, string snippet)
        {
            this.Kind = kind;
            this.Snippet = snippet;
        }

        /// <summary>What invokes the script: an External Program activity or a Powershell/CLI task.</summary>
        public string Kind { get; }
        /// <summary>The launch line as written, trimmed, for the report.</summary>
        public string Snippet { get; }

        /// <summary>
        /// Formats as "Kind: Snippet" for report lines.
        /// </summary>
        public override string ToString()
        {
            return this.Kind + ": " + this.Snippet;
        }
    }
}
