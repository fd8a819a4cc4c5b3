/*
 * Loader with open sessions, which CloseSessions on the collection loader ends.
 */
namespace Pelrobex.Scripting.Common.Model
{
    public interface ISessionableFunctions { void CloseSessions(); }
}
