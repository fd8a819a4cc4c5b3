/*
 * Target script engine that is reset, then filled with code and objects.
 */
namespace Pelrobex.Scripting.Common.Model
{
    public interface IFunctionAccept
    {
        void Reset();
        void AddCode(string code);
        void AddObject(object obj, string objectName = "", bool addMembers = true);
    }
}
