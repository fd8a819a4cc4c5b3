/*
 * Contract for parsed responses: initialise with response text, then query by path.
 */
using System.Linq;

namespace Pelrobex.Connectors.Acumatica.Lookup
{
    internal interface IWebserviceResult
    {
        void Initialise(string resultData);
        object GetResult(string queryPath);
    }
}
