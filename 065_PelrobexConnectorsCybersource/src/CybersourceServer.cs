/*
 * Selects a server: Live has the value 1 and Test the value 2.
 */
namespace Pelrobex.Connectors.Cybersource
{
    public enum CybersourceServer
    {
        Live = 1,
        Test
    }
}
