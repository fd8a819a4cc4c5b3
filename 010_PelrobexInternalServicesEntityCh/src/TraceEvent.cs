/*
 * One trace entry made of a numeric type, a name and a data string, all freely settable.
 */
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class TraceEvent
    {
        #region Properties
        public int TraceType { get; set; }
        public string TraceName { get; set; }
        public string Data { get; set; }
        #endregion
    }
}
