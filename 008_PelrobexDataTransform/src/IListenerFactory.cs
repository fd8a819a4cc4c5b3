/*
 * Declares a factory that returns a listener for a given controller type.
 */
namespace Pelrobex.Data.Transform
{
    using System.Runtime.InteropServices;

    using Pelrobex.Resources;

    [ComVisible(false)]
    public interface IListenerFactory
    {
        IListener GetListener(IOControllerType controllerType);
    }
}
