/*
 * Strategy for moving one loader's functions into a script engine.
 */
using Pelrobex.Scripting.Common.Model;

namespace Pelrobex.Scripting.Common.Loader
{
    internal interface IFunctionLoadBridge{ void Load(IFunctionAccept functionImplem, IFunctionLoader functionCollection); }
}
