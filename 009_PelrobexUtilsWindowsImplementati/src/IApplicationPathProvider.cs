/*
 * Declares an internal contract that exposes one read-only configuration path string.
 */
namespace Pelrobex.Utils.Windows.Implementation
{
    internal interface IApplicationPathProvider
    {
        string ApplicationConfigPath { get; }   
    }

   
}
