/*
 * Function collection that also allows saving and deleting single functions.
 */
namespace Pelrobex.Scripting.Common.Model
{
    public interface IEditableFunctions : IFunctionCollection
    {
        void AddSave(IFunction function);
        void Delete(IFunction function);
    }
}
