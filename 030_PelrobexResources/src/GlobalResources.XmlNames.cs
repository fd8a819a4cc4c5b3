#pragma warning disable 1591

namespace Pelrobex.Resources {
    
    public partial class GlobalResources {
        
        /// <summary>
        /// Like every property below, this getter passes its own name as a literal key. Renaming
        /// the property therefore leaves the lookup intact, while editing only the literal makes
        /// the property return a different resource, or none. With ResourceManager.GetString, a key
        /// that no resource carries yields null rather than an empty string. If no usable resource
        /// set can be found at all, GetString throws MissingManifestResourceException instead.
        /// </summary>
        public static string XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT {
            get {
                // Passing resourceCulture rather than calling the one-argument overload lets one
                // culture setting govern the whole class. When that value is null, GetString uses
                // the current thread's UI culture. When the chosen culture lacks the key, the
                // lookup falls back through parent cultures to the neutral resources before giving
                // up with null.
                return ResourceManager.GetString("XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read is a fresh GetString call. So if resourceCulture changes between two reads of
        /// this property, the two reads can return different text.
        /// </summary>
        public static string XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is immutable. A caller that alters what it receives builds a new
        /// string and cannot change the stored resource or what later reads return.
        /// </summary>
        public static string XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter hands back only the text stored under the key. It reads no XML and evaluates
        /// no option itself, so any meaning of the returned value is decided entirely outside this
        /// class.
        /// </summary>
        public static string XML_ATTR_TFM_FLAT_USE_V3_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_FLAT_USE_V3_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike its neighbours, this key has no _OPT suffix. The getter treats suffixed and
        /// unsuffixed keys identically, so the suffix carries no behaviour in this class.
        /// </summary>
        public static string XML_ATTR_TFM_FLTR_CONDITION {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_FLTR_CONDITION", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_HEIR_PARENTKEYS_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_HEIR_PARENTKEYS_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The sort direction and sort key below are two separate lookups. A caller that reads both
        /// sees them under one culture only if resourceCulture is not changed between the two
        /// reads.
        /// </summary>
        public static string XML_ATTR_TFM_SORT_SORT_DIR {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_SORT_SORT_DIR", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_SORT_SORT_KEY {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_SORT_SORT_KEY", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TRAN_IS_NULL {
            get {
                return ResourceManager.GetString("XML_ATTR_TRAN_IS_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is matched character for character against the resource name. The spelling COOR
        /// here, and LOC in the next key, must stay exactly as the resource entries are named, or
        /// the lookup returns null.
        /// </summary>
        public static string XML_ATTR_TRAN_ORIG_COOR {
            get {
                return ResourceManager.GetString("XML_ATTR_TRAN_ORIG_COOR", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TRAN_ORIG_LOC {
            get {
                return ResourceManager.GetString("XML_ATTR_TRAN_ORIG_LOC", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and its neighbours sharing the XML_ATTR_TRAN_ prefix are independent
        /// entries. The code does not require their values to differ or relate them in any way.
        /// </summary>
        public static string XML_ATTR_TRAN_STATUS {
            get {
                return ResourceManager.GetString("XML_ATTR_TRAN_STATUS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TRAN_SUMMARY {
            get {
                return ResourceManager.GetString("XML_ATTR_TRAN_SUMMARY", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TRAN_TIMESTAMP {
            get {
                return ResourceManager.GetString("XML_ATTR_TRAN_TIMESTAMP", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and the next return text only, even though their names pair a left and a
        /// top position. Any numeric reading of them would need parsing, and nothing here parses or
        /// validates the stored value.
        /// </summary>
        public static string XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT {
            get {
                return ResourceManager.GetString("XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TRANSFORM_DEFINITION_POS_TOP {
            get {
                return ResourceManager.GetString("XML_ATTR_TRANSFORM_DEFINITION_POS_TOP", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TRANSFORM_DESCRIPTION {
            get {
                return ResourceManager.GetString("XML_ATTR_TRANSFORM_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value comes straight from the resource store. An edit to the resource entry changes
        /// what this property returns without any recompiling of the code shown, provided the key
        /// stays the same.
        /// </summary>
        public static string XML_ATTR_UNICODE_WRITE_BOM {
            get {
                return ResourceManager.GetString("XML_ATTR_UNICODE_WRITE_BOM", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WORKFLOW_FLD_DEFN {
            get {
                return ResourceManager.GetString("XML_ATTR_WORKFLOW_FLD_DEFN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_ATTR_WORKFLOW_FLD_ entries form a group only by prefix. Adding a new one means
        /// adding both a resource entry and a property whose literal repeats that key exactly.
        /// </summary>
        public static string XML_ATTR_WORKFLOW_FLD_ENABLED {
            get {
                return ResourceManager.GetString("XML_ATTR_WORKFLOW_FLD_ENABLED", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WORKFLOW_FLD_FORMAT_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_WORKFLOW_FLD_FORMAT_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WORKFLOW_FLD_NATURALID {
            get {
                return ResourceManager.GetString("XML_ATTR_WORKFLOW_FLD_NATURALID", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WORKFLOW_FLD_TYPE {
            get {
                return ResourceManager.GetString("XML_ATTR_WORKFLOW_FLD_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_ATTR_WRITER_ keys are distinct from the XML_ATTR_XML_WRITE_ keys further down.
        /// Because lookups go by the full key, sharing a word in the prefix does not make them
        /// share a value.
        /// </summary>
        public static string XML_ATTR_WRITER_COMMIT_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_WRITER_COMMIT_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WRITER_EXPORT_FLD {
            get {
                return ResourceManager.GetString("XML_ATTR_WRITER_EXPORT_FLD", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WRITER_FILE_NO_TRAN {
            get {
                return ResourceManager.GetString("XML_ATTR_WRITER_FILE_NO_TRAN", resourceCulture);
            }
        }
        
        public static string XML_ATTR_WRITER_TYPE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_WRITER_TYPE_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_ATTR_XL_ group starts here. Like every other group, its getters differ only in
        /// the key literal they pass to GetString.
        /// </summary>
        public static string XML_ATTR_XL_WORKSHEET_ID {
            get {
                return ResourceManager.GetString("XML_ATTR_XL_WORKSHEET_ID", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long key such as this one is still looked up as one whole string. A single character
        /// dropped from the literal leaves the code compiling but makes the property return null at
        /// run time.
        /// </summary>
        public static string XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE {
            get {
                return ResourceManager.GetString("XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XL_WRITE_TEMPLATE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XL_WRITE_TEMPLATE_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XL_WRITE_VERSION_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XL_WRITE_VERSION_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_ATTR_XML_READ_ keys follow. These getters do not combine their values with one
        /// another, so nothing here builds a path or XPath expression from several resources.
        /// </summary>
        public static string XML_ATTR_XML_READ_INIT_PATH_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_READ_INIT_PATH_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_READ_REL_PATH {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_READ_REL_PATH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property returns the stored text unaltered. Any XPath evaluation happens wherever
        /// the text is used, and an invalid expression stored in the resource would surface there,
        /// not in this getter.
        /// </summary>
        public static string XML_ATTR_XML_READ_XPATH {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_READ_XPATH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_ATTRIB_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_ATTRIB_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_DEFAULT_VALUE {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_DEFAULT_VALUE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_INSERT_AT {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_INSERT_AT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The maximum and minimum length keys are looked up separately. The code does not compare
        /// them or check that one is larger than the other.
        /// </summary>
        public static string XML_ATTR_XML_WRITE_MAXLENGTH {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_MAXLENGTH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_MINLENGTH {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_MINLENGTH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_NAMESPACE {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_NAMESPACE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_OMIT_HEADER {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_OMIT_HEADER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_REQUIRED {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_REQUIRED", resourceCulture);
            }
        }
        
        public static string XML_ATTR_XML_WRITE_USE_CDATA {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITE_USE_CDATA", resourceCulture);
            }
        }
        
        /// <summary>
        /// WRITER in this key and WRITE in the keys just above are different spellings. The lookup
        /// treats them as unrelated entries, so they must not be merged by renaming the literal.
        /// </summary>
        public static string XML_ATTR_XML_WRITER_TEMPLATE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_XML_WRITER_TEMPLATE_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key keeps the mixed upper and lower case of the property name. The lookup uses
        /// exactly this spelling, so changing the letter case to match its all-caps neighbours
        /// would point at a different, possibly missing, resource.
        /// </summary>
        public static string Xml_Attrib_File_DotNet_DB_Connect {
            get {
                return ResourceManager.GetString("Xml_Attrib_File_DotNet_DB_Connect", resourceCulture);
            }
        }
        
        public static string XML_ATTRIBS_TMP_NODE_NAME {
            get {
                return ResourceManager.GetString("XML_ATTRIBS_TMP_NODE_NAME", resourceCulture);
            }
        }
        
        public static string XML_AUDIT_OUTER_NODE {
            get {
                return ResourceManager.GetString("XML_AUDIT_OUTER_NODE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three data version entries follow. The code does not tie the CURRENT value to the 3_0
        /// value; each is its own lookup, so updating one resource entry leaves the other
        /// unchanged.
        /// </summary>
        public static string XML_DATA_VERSION_3_0_VAL {
            get {
                return ResourceManager.GetString("XML_DATA_VERSION_3_0_VAL", resourceCulture);
            }
        }
        
        public static string XML_DATA_VERSION_ATTR {
            get {
                return ResourceManager.GetString("XML_DATA_VERSION_ATTR", resourceCulture);
            }
        }
        
        public static string XML_DATA_VERSION_CURRENT_VAL {
            get {
                return ResourceManager.GetString("XML_DATA_VERSION_CURRENT_VAL", resourceCulture);
            }
        }
        
        public static string XML_DB_IO_CTL_OPTION_DB_CONNECTION {
            get {
                return ResourceManager.GetString("XML_DB_IO_CTL_OPTION_DB_CONNECTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The timeout value comes back as a string like every other entry. Turning it into a
        /// number, and handling text that does not parse, is left to the caller.
        /// </summary>
        public static string XML_DB_IO_CTL_OPTION_DB_TIMEOUT {
            get {
                return ResourceManager.GetString("XML_DB_IO_CTL_OPTION_DB_TIMEOUT", resourceCulture);
            }
        }
        
        public static string XML_DB_IO_CTL_OPTION_DB_TYPE {
            get {
                return ResourceManager.GetString("XML_DB_IO_CTL_OPTION_DB_TYPE", resourceCulture);
            }
        }
        
        public static string XML_DB_IO_CTL_OPTION_SQL_STATEMENT {
            get {
                return ResourceManager.GetString("XML_DB_IO_CTL_OPTION_SQL_STATEMENT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The instruction entries are read like any other name. No escaping or XML encoding is
        /// applied, so the text arrives exactly as stored in the resource.
        /// </summary>
        public static string XML_ENC_METHOD_INSTRUCTION {
            get {
                return ResourceManager.GetString("XML_ENC_METHOD_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string XML_FILE_IO_BINARY_DATASET_OPTION {
            get {
                return ResourceManager.GetString("XML_FILE_IO_BINARY_DATASET_OPTION", resourceCulture);
            }
        }
        
        public static string XML_GENERIC_HASHCODE_ID {
            get {
                return ResourceManager.GetString("XML_GENERIC_HASHCODE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_GENERIC_ attribute names are separate entries. Whether two of them hold the same
        /// text depends only on the resource store, not on this code.
        /// </summary>
        public static string XML_GENERIC_ID_ATTR {
            get {
                return ResourceManager.GetString("XML_GENERIC_ID_ATTR", resourceCulture);
            }
        }
        
        public static string XML_GENERIC_IMPORT_ID_ATTR {
            get {
                return ResourceManager.GetString("XML_GENERIC_IMPORT_ID_ATTR", resourceCulture);
            }
        }
        
        public static string XML_GENERIC_PARENT_ATTR {
            get {
                return ResourceManager.GetString("XML_GENERIC_PARENT_ATTR", resourceCulture);
            }
        }
        
        public static string XML_GENERIC_TYPE_ATTR {
            get {
                return ResourceManager.GetString("XML_GENERIC_TYPE_ATTR", resourceCulture);
            }
        }
        
        public static string XML_HEADER_INSTRUCTION {
            get {
                return ResourceManager.GetString("XML_HEADER_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string XML_IOCTRL_OUTER_NODE {
            get {
                return ResourceManager.GetString("XML_IOCTRL_OUTER_NODE", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_COMMENT_ATTR {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_COMMENT_ATTR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The job definition version values start here, one property per version key. Supporting
        /// another version means adding a resource entry and a matching property with its exact key
        /// literal.
        /// </summary>
        public static string XML_JOB_DEF_VERSION_1_0_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_0_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_1_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_1_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_2_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_2_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_3_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_3_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_4_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_4_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_5_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_5_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_6_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_6_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_7_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_7_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_8_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_8_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_9_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_9_VAL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 1_91 key comes after 1_9 because members are listed by key text, not by numeric
        /// value. Order here says nothing about how versions compare.
        /// </summary>
        public static string XML_JOB_DEF_VERSION_1_91_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_91_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_92_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_92_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_93_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_93_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_94_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_94_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_95_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_95_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_1_96_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_1_96_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_2_10_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_2_10_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_2_11_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_2_11_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_2_12_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_2_12_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_2_13_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_2_13_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_2_14_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_2_14_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_2_15_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_2_15_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_3_0_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_0_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_3_01_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_01_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_3_02_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_02_VAL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 3_12 and 3_13 keys appear before 3_2 for the same textual reason. Any code comparing
        /// versions must use the returned values, not the position of these properties.
        /// </summary>
        public static string XML_JOB_DEF_VERSION_3_12_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_12_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_3_13_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_13_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_3_2_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_2_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_3_21_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_3_21_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_0_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_0_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_01_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_01_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_02_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_02_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_03_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_03_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_04_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_04_VAL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Here too 4_1 follows 4_04 and precedes 4_11 and 4_20, in text order rather than numeric
        /// order. Each getter is still a single independent lookup.
        /// </summary>
        public static string XML_JOB_DEF_VERSION_4_1_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_1_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_11_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_11_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_20_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_20_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_21_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_21_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_22_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_22_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_23_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_23_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_24_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_24_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_25_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_25_VAL", resourceCulture);
            }
        }
        
        public static string XML_JOB_DEF_VERSION_4_26_VAL {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_4_26_VAL", resourceCulture);
            }
        }
        
        /// <summary>
        /// This attribute name entry is separate from the version value entries above. The code
        /// keeps no list of the values and offers no way to enumerate them.
        /// </summary>
        public static string XML_JOB_DEF_VERSION_ATTR {
            get {
                return ResourceManager.GetString("XML_JOB_DEF_VERSION_ATTR", resourceCulture);
            }
        }
        
        public static string XML_JOB_DETAIL_GRANDEST_PARENT {
            get {
                return ResourceManager.GetString("XML_JOB_DETAIL_GRANDEST_PARENT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is handed back unchecked. If it is used as a regular expression, any
        /// fault in the stored pattern shows up only where it is compiled, not in this getter.
        /// </summary>
        public static string XML_NAMESPACE_FORMAT_REGEX {
            get {
                return ResourceManager.GetString("XML_NAMESPACE_FORMAT_REGEX", resourceCulture);
            }
        }
        
        public static string XML_NAMESPACE_PREFIX {
            get {
                return ResourceManager.GetString("XML_NAMESPACE_PREFIX", resourceCulture);
            }
        }
        
        public static string XML_NODE_CSV_READ_KEYS {
            get {
                return ResourceManager.GetString("XML_NODE_CSV_READ_KEYS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_NODE_ keys give node names for several uses. Each getter performs an identical
        /// GetString call, so node name keys and attribute name keys behave no differently here.
        /// </summary>
        public static string XML_NODE_CSV_READ_TRAN_INNERMOST_NODE {
            get {
                return ResourceManager.GetString("XML_NODE_CSV_READ_TRAN_INNERMOST_NODE", resourceCulture);
            }
        }
        
        public static string XML_NODE_FLD_HDR {
            get {
                return ResourceManager.GetString("XML_NODE_FLD_HDR", resourceCulture);
            }
        }
        
        public static string XML_NODE_IS_RECORDS_ATTR {
            get {
                return ResourceManager.GetString("XML_NODE_IS_RECORDS_ATTR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The record and records node names are separate keys that differ by one letter. A typo
        /// swapping them in a literal would still compile and silently return the other name.
        /// </summary>
        public static string XML_NODE_RECORD_NAME {
            get {
                return ResourceManager.GetString("XML_NODE_RECORD_NAME", resourceCulture);
            }
        }
        
        public static string XML_NODE_RECORDS_NAME {
            get {
                return ResourceManager.GetString("XML_NODE_RECORDS_NAME", resourceCulture);
            }
        }
        
        public static string XML_NODE_TFM_AGG_CALC_REC {
            get {
                return ResourceManager.GetString("XML_NODE_TFM_AGG_CALC_REC", resourceCulture);
            }
        }
        
        public static string XML_NODE_TRAN_BLDR_TOP_DATA {
            get {
                return ResourceManager.GetString("XML_NODE_TRAN_BLDR_TOP_DATA", resourceCulture);
            }
        }
        
        public static string XML_NODE_TRAN_HDR {
            get {
                return ResourceManager.GetString("XML_NODE_TRAN_HDR", resourceCulture);
            }
        }
        
        public static string XML_NODE_TRAN_VALUE_INNER {
            get {
                return ResourceManager.GetString("XML_NODE_TRAN_VALUE_INNER", resourceCulture);
            }
        }
        
        public static string XML_NODE_TRAN_VALUES {
            get {
                return ResourceManager.GetString("XML_NODE_TRAN_VALUES", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XML_OPTION_ entries give list, name, node and value names for options. They are read
        /// independently, so nothing here guarantees they form a consistent set.
        /// </summary>
        public static string XML_OPTION_LIST_ATTR {
            get {
                return ResourceManager.GetString("XML_OPTION_LIST_ATTR", resourceCulture);
            }
        }
        
        public static string XML_OPTION_NAME_ATTR {
            get {
                return ResourceManager.GetString("XML_OPTION_NAME_ATTR", resourceCulture);
            }
        }
        
        public static string XML_OPTION_NODE {
            get {
                return ResourceManager.GetString("XML_OPTION_NODE", resourceCulture);
            }
        }
        
        public static string XML_OPTION_VALUE_ATTR {
            get {
                return ResourceManager.GetString("XML_OPTION_VALUE_ATTR", resourceCulture);
            }
        }
        
        public static string XML_OPTIONS_NODE {
            get {
                return ResourceManager.GetString("XML_OPTIONS_NODE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry is fetched like every other string. Nothing in the getter converts it to a
        /// setting or applies it to any XML reader.
        /// </summary>
        public static string XML_PROHIBIT_DTD {
            get {
                return ResourceManager.GetString("XML_PROHIBIT_DTD", resourceCulture);
            }
        }
        
        public static string XML_REPORT_GROUP_NODE {
            get {
                return ResourceManager.GetString("XML_REPORT_GROUP_NODE", resourceCulture);
            }
        }
        
        public static string XML_REPORT_GROUP_OUTER_NODE {
            get {
                return ResourceManager.GetString("XML_REPORT_GROUP_OUTER_NODE", resourceCulture);
            }
        }
        
        public static string XML_TRANSFORM {
            get {
                return ResourceManager.GetString("XML_TRANSFORM", resourceCulture);
            }
        }
        
        /// <summary>
        /// The priority attribute name is only text. Ordering by priority, and handling a missing
        /// or non-numeric priority, is not done in this class.
        /// </summary>
        public static string XML_TRANSFORM_PRIORITY_ATTR {
            get {
                return ResourceManager.GetString("XML_TRANSFORM_PRIORITY_ATTR", resourceCulture);
            }
        }
        
        public static string XML_TRANSFORM_SPECIFIC_NODE {
            get {
                return ResourceManager.GetString("XML_TRANSFORM_SPECIFIC_NODE", resourceCulture);
            }
        }
        
        public static string XML_TRANSFORMS_PARENT {
            get {
                return ResourceManager.GetString("XML_TRANSFORMS_PARENT", resourceCulture);
            }
        }
        
        public static string XML_WORKFLOW_NODE {
            get {
                return ResourceManager.GetString("XML_WORKFLOW_NODE", resourceCulture);
            }
        }
        
        public static string XML_WRAP_ELEMENT_STR {
            get {
                return ResourceManager.GetString("XML_WRAP_ELEMENT_STR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XPath token and separator entries are plain strings. No splitting or tokenising is
        /// done here; the caller receives the whole stored text.
        /// </summary>
        public static string XML_XPATH_ATTRIBUTE_TOKENS {
            get {
                return ResourceManager.GetString("XML_XPATH_ATTRIBUTE_TOKENS", resourceCulture);
            }
        }
        
        public static string XML_XPATH_SELECT_NAMESPACES_PRP {
            get {
                return ResourceManager.GetString("XML_XPATH_SELECT_NAMESPACES_PRP", resourceCulture);
            }
        }
        
        public static string XML_XPATH_SEPARATOR {
            get {
                return ResourceManager.GetString("XML_XPATH_SEPARATOR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The XSLT_SORT_WRAP_ group begins here and runs to the end of the class. Every member in
        /// it, like all the others, returns null when its key is absent from the resource store.
        /// </summary>
        public static string XSLT_SORT_WRAP_KEY_NAME {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_KEY_NAME", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_MATCH_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_MATCH_ATTR", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_SET_PROPERTY_SELECT_NS {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SET_PROPERTY_SELECT_NS", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_SORT_CASE_ORDER_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_CASE_ORDER_ATTR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The higher and lower case order entries below are two keys looked up separately. The
        /// code does not ensure they differ or that either matches the plain case order attribute.
        /// </summary>
        public static string XSLT_SORT_WRAP_SORT_CASE_ORDER_HIGHER_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_CASE_ORDER_HIGHER_ATTR", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_SORT_CASE_ORDER_LOWER_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_CASE_ORDER_LOWER_ATTR", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_SORT_DATATYPE_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_DATATYPE_ATTR", resourceCulture);
            }
        }
        
        /// <summary>
        /// Being the last entry changes nothing: like the rest, it returns the current stored text
        /// for the key under resourceCulture, or null if the key is missing.
        /// </summary>
        public static string XSLT_SORT_WRAP_SORT_DATATYPE_NUMBER_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_DATATYPE_NUMBER_ATTR", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
