namespace Pelrobex.Scripting.Eval.VbScript
{
    public class VBScriptOptions
    {
        private const int DEFAULT_TIMEOUT_SECONDS = 60;
        private int _scriptTimeoutSeconds = DEFAULT_TIMEOUT_SECONDS;

        public bool VerboseLog { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of seconds. Default is 60.
        /// </summary>
        /// <value>
        /// The script timeout seconds.
        /// </value>
        public int ScriptTimeoutSeconds
        {
            get { return _scriptTimeoutSeconds; }
            set { _scriptTimeoutSeconds = value; }
        }

        /// <summary>
        /// Shared single instance; its setters are public, so changes made through it affect every
        /// user of DefaultOptions.
        /// </summary>
        public static VBScriptOptions DefaultOptions { get; }
                = new VBScriptOptions { ScriptTimeoutSeconds = DEFAULT_TIMEOUT_SECONDS, VerboseLog = false };
    }
}
