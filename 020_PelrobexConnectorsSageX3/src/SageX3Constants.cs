namespace Pelrobex.Connectors.SageX3
{
    /// <summary>
    /// Constants used by SageX3 connector.
    /// </summary>
    internal class SageX3Constants
    {
        /// <summary>
        /// The meta data attribute for dimension.
        /// </summary>
        public const string META_ATTRIB_DIMENSION = "DIM";

        /// <summary>
        /// The meta data attribute for index.
        /// </summary>
        public const string META_ATTRIB_INDEX = "IDX";

        /// <summary>
        /// The meta data attribute for name.
        /// </summary>
        public const string META_ATTRIB_NAME = "NAM";

        /// <summary>
        /// The index separator used in x3 meta data
        /// </summary>
        public const string META_INDEX_SEPARATOR = ",";

        /// <summary>
        /// The meta data attribute for field type
        /// </summary>
        public const string META_ATTRIB_FLD_TYP = "TYP";

        /// <summary>
        /// The meta data attribute for length.
        /// </summary>
        public const string META_ATTRIB_FLD_LENGTH = "LEN";

        /// <summary>
        /// The xml node for PARAM - which is the parameter group
        /// </summary>
        public const string XML_NODE_PARAM = "PARAM";

        /// <summary>
        /// The xml node for TABLE - which is the table group
        /// </summary>
        public const string XML_NODE_TABLE = "TAB";

        /// <summary>
        /// The xml node for GROUP - which is the group group
        /// </summary>
        public const string XML_NODE_GROUP = "GRP";

        /// <summary>
        /// The xml node for LINE - which is the line group
        /// </summary>
        public const string XML_NODE_LINE = "LIN";

        /// <summary>
        /// The xml node for FLD - which is a normal field
        /// </summary>
        public const string XML_NODE_FLD_TYPE_FLD = "FLD";

        /// <summary>
        /// The xml node for list which is a item.
        /// </summary>
        public const string XML_NODE_FLD_TYPE_LST = "LST";

        /// <summary>
        /// The xml node for each items within the list.
        /// </summary>
        public const string XML_NODE_FLD_LST_ITEM = "ITM";

        /// <summary>
        /// The xml attribut for name
        /// </summary>
        public const string XML_ATTRIB_FLD_NAME = "NAME";

        /// <summary>
        /// IMPORTANT: This is the ui reference for export 1 used by SData, 
        /// If this not set or is changed, SData will not work.
        /// </summary>
        public const string XML_ATTRIB_TABLE_GROUP_ID = "ID";

        /// <summary>
        /// This is the wcf group used to define which functions are available.
        /// </summary>
        public const string WEBSERVICES_PUBLICATION_SVC = "AWEB";

        /// <summary>
        /// This is the subprograme that provides multiplex execution of update requests
        /// </summary>
        public const string MULTI_PLEX_SUB_PRG = "ZRLMPLEX";

        /// <summary>
        /// This is max number of fields that can be passed in an multiplex transaction.
        /// </summary>
        public const int MULTI_PLEX_FLD_CNT = 25;

        /// <summary>
        /// This is max number of return fields that will be returned in an multiplex transaction.
        /// </summary>
        public const int MULTI_PLEX_RTN_FLD_CNT = 8;

        /// <summary>
        /// Multiplex subprogram transaction header id. This denotes that this is a header transaction.
        /// </summary>
        public const string MULTI_PLEX_HDR_ID = "SubPrgHeader";

        /// <summary>
        /// Multiplex subprogram transaction id. This denotes that this is a detail transaction.
        /// </summary>
        public const string MULTI_PLEX_DTL_ID = "SubPrgDetail";

        /// <summary>
        /// Format which is used to replace for multiplexed fields.
        /// </summary>
        public const string MULTI_PLEX_FLD_FMT = "FLD{0}";

        /// <summary>
        /// Format which is used to replace for multiplexed return fields.
        /// </summary>
        public const string MULTI_PLEX_RTN_FLD_FMT = "RTNFLD{0}";

        /// <summary>
        /// Multiplex field value separator.
        /// </summary>
        public const string MULTI_PLEX_VALUE_SEPARATOR = "||";

        /// <summary>
        /// Multiplex webservice executed method parameter group name.
        /// </summary>
        public const string MULTI_PLEX_FLD_METHOD_NAME = "SUB_METH";

        /// <summary>
        /// Multiplex webservice header data parameter group name.
        /// </summary>
        public const string MULTI_PLEX_FLD_HDR_NAME = "HEADER_DATA";

        /// <summary>
        /// Multiplex webservice detail data parameter group name.
        /// </summary>
        public const string MULTI_PLEX_FLD_DTL_NAME = "DETAIL_DATA";

        // The below map the meta data types of SageX3 with the csharp types.

        /// <summary>
        /// Field type string.
        /// </summary>
        public const string FLD_TYPE_STRING = "Char";

        /// <summary>
        /// Field type integer.
        /// </summary>
        public const string FLD_TYPE_INT = "Integer";

        /// <summary>
        /// Field type decimal.
        /// </summary>
        public const string FLD_TYPE_DEC = "Decimal";

        /// <summary>
        /// Field type date.
        /// </summary>
        public const string FLD_TYPE_DATE = "Date";

        /// <summary>
        /// Field type clob
        /// </summary>
        public const string FLD_TYPE_CLOB = "Clob";

        /// <summary>
        /// Subprogram update group.
        /// </summary>
        public const string SUBPROG_GRP_1_NAME = "GRP1";

        /// <summary>
        /// Subprogram update table.
        /// </summary>
        public const string SUBPROG_TABLE_NAME = "GRP2";

        /// <summary>
        /// Subprogram results group.
        /// </summary>
        public const string SUBPROG_GRP_3_NAME = "GRP3";
    }
}
