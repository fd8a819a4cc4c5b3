/*
 * Logical AND over child predicates, where a non-null result counts as a match. An array yields
 * its first element that every predicate matches, and any other token yields itself or null. An
 * empty Predicates list matches anything.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Pelrobex.Utils.Xml.JPath
{
    public class AndPredicate : IPredicate
    {
        public JToken Get(JToken token)
        {
            if (token is JArray)
                return (token as JArray).FirstOrDefault(tkn => Predicates.All(predicate => predicate.Get(tkn) != null));
            else
                return Predicates.All(predicate => predicate.Get(token) != null) ? token : null;
        }

        public List<IPredicate> Predicates { get; set; } = new List<IPredicate>();
    }
}
