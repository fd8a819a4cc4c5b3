/*
 * Named set of functions; IsDynamic and LastUpdate let the collection loader decide, in design
 * mode, whether to reload.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Scripting.Common.Model
{
    public interface IFunctionCollection
    {
        bool IsDynamic                          { get; }
        DateTime LastUpdate                     { get; }
        IFunction this[string functionName]     { get; }
        List<IFunction> Functions               { get; }
    }
}
