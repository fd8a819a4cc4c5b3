/*
 * Registers a loader's whole function object, together with its members, in the script engine, and
 * wraps any failure in a LoadException.
 */
using System;
using Pelrobex.Scripting.Common.Model;

namespace Pelrobex.Scripting.Common.Loader
{
    internal class ObjectBridge : IFunctionLoadBridge
    {
        public void Load(IFunctionAccept functionAccept, IFunctionLoader functionCollection)
        {
            try { functionAccept.AddObject(functionCollection.FunctionObject, addMembers: true); }
            catch (Exception ex)
            {
                // The error message uses the runtime type name of FunctionObject rather than a
                // function name.
                throw new LoadException(string.Format(ScriptingRsrc.OBJECT_BRIDGE_ERROR,
                                                      functionCollection.FunctionObject.GetType().Name,
                                                      Environment.NewLine,
                                                      ex.Message));
            }
        }
    }
}
