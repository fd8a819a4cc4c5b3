/*
 * Shared string constants for record and value node names, transaction attributes and the top data
 * node, plus a maximum node depth for iteration.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class DataConstants
    {
        public const string NODE_IS_RECORDS_ATTR = "record";
        public const string NODE_RECORD_NAME = "RECORD";
        public const string NODE_RECORDS_NAME = "RECORDS";

        public const string TRAN_VALUE_INNER = "VALUE";
        public const string TRAN_ATTR_IS_NULL = "null";
        public const string TRAN_FLD_WRITEONCE = "overwriteable";

        public const string NODE_TRAN_BLDR_TOP_DATA = "DATA";

        public const int ITERATOR_MAX_NODE_DEPTH = 64;

    }
}
