using System.Globalization;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport
{
    /// <summary>
    /// The runtime's default parts: the compat provider translated code runs against, the value
    /// retriever, and the rule that turns a VBScript name into its name in translated code.
    /// </summary>
    public static class DefaultRuntimeSupportClassFactory
    {
        private static readonly DefaultRuntimeFunctionalityProvider _provider = new DefaultRuntimeFunctionalityProvider();

        /// <summary>
        /// The provider is stateless (Err and Rnd keep their state per thread), so one instance
        /// serves every caller.
        /// </summary>
        public static IProvideVBScriptCompatFunctionalityToIndividualRequests Get()
        {
            return _provider;
        }

        public static IAccessValuesUsingVBScriptRules DefaultVBScriptValueRetriever
        {
            get { return _provider; }
        }

        /// <summary>
        /// VBScript names are not case-sensitive, so translated code spells variables, parameters
        /// and environment references in lower case.
        /// </summary>
        public static string DefaultNameRewriter(string name)
        {
            return name.ToLower(CultureInfo.InvariantCulture);
        }
    }
}
