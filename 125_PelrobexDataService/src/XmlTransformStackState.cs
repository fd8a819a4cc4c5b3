/*
 * Plain holder pairing a DataRow with a parent DataRow and a record id.
 */
using System.Data;

namespace Pelrobex.DataService
{
    class XmlTransformStackState
    {
        public DataRow dataRow { get; set; }
        public DataRow parentRow { get; set; }
        public string RecordId { get; set; }
    }
}
