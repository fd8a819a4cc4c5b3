/*
 * Contract for JSON path predicates that take a token and return a selected token.
 */
using Newtonsoft.Json.Linq;

namespace Pelrobex.Utils.Xml
{
    public interface IPredicate
    {
        JToken Get(JToken token);
    }
}
