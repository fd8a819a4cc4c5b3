/*
 * One named script function with its source code and argument list.
 */
namespace Pelrobex.Scripting.Common.Model
{
    public interface IFunction
    {
        string Name             { get; }
        string Code             { get; set;  }
        int[] Arguments         { get; }
    }
}
