using System;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport
{
    /// <summary>
    /// VBScript's special values as the runtime holds them: Empty is null, Null is DBNull.Value, and
    /// Nothing is the one instance below.
    /// </summary>
    public static class VBScriptConstants
    {
        /// <summary>
        /// Date zero, 30 December 1899: the date an Empty or 0 converts to.
        /// </summary>
        public static readonly DateTime ZeroDate = new DateTime(1899, 12, 30);

        public static readonly object Nothing = new NothingReference();

        private sealed class NothingReference
        {
            public override string ToString()
            {
                return "Nothing";
            }
        }
    }
}
