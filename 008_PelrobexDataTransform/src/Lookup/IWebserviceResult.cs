/*
 * Holds result data from Initialise and answers query paths against it.
 */
namespace Pelrobex.Data.Transform.Lookup;

internal interface IWebserviceResult
{
    void Initialise(string resultData);
    object GetResult(string queryPath);
}
