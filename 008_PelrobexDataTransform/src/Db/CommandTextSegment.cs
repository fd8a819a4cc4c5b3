/*
 * Holds one piece of SQL command text together with the value setters that supply the parameters
 * inside that piece.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Transform.Db
{
    public class CommandTextSegment
    {
        public CommandTextSegment()
        {
            ValueSetters = new List<IDbWriterValueSetter>();
        }

        public string CommandText { get; set; }
        public List<IDbWriterValueSetter> ValueSetters { get; set; }
    }
}
