/*
 * Feeds the source text of each function in a loader's collection into the script engine, one at a
 * time, and turns any failure into a LoadException that names the function.
 */
using System;
using Pelrobex.Scripting.Common.Model;

namespace Pelrobex.Scripting.Common.Loader
{
    internal class CodeBridge : IFunctionLoadBridge
    {
        private void LoadFunction(IFunctionAccept functionImplem, IFunction function)
        {
            // Each AddCode call is wrapped on its own so the error names the function that failed,
            // and the throw ends the loop, so later functions are not added.
            try { functionImplem.AddCode(function.Code); }
            catch (Exception ex)
            {
                throw new LoadException(string.Format(ScriptingRsrc.CODE_BRIDGE_ERROR,
                                                      function.Name,
                                                      Environment.NewLine,
                                                      ex.Message));
            }
        }

        public void Load(IFunctionAccept functionImplem, IFunctionLoader functionLoader)
        {
            foreach (var fn in functionLoader.FunctionCollection.Functions) { LoadFunction(functionImplem, fn); }
        }
    }
}
