/*
 * Describes one source of script functions: a ready-made object or a collection of code, chosen by
 * LoadType.
 */
namespace Pelrobex.Scripting.Common.Model
{
    public interface IFunctionLoader
    {
        FunctionLoadType LoadType               { get;  }
        object FunctionObject                   { get;  }
        IFunctionCollection FunctionCollection  { get; }
    }

    public enum FunctionLoadType
    {
        None     = 0,
        AsObject = 1,
        AsCode   = 2
    }
}
