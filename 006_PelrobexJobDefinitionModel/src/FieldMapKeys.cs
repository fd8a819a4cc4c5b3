/*
 * String keys for entries in a field map, kept as constants so every reader and writer uses the
 * same text. Only the stored text counts, and it can differ from the constant's name:
 * CURRENT_FIELD_NAME is "impname", so changing a value changes the key.
 */
namespace Pelrobex.JobDefinition.Model
{
    public static class FieldMapKeys
    {
        public const string HASHCODE = "hashcode";
        public const string CURRENT_FIELD_NAME = "impname";
        public const string IMPORT_RECORD_ID = "imptranid";
        public const string FIELD_NAME = "name";
        public const string FIELD_TYPE = "type";
        public const string EVALUATE = "eval";
        public const string EVALUATE_EXPRESSION = "value";
        public const string LOG_KEY = "logkey";
        public const string SORT_KEY = "sortkey";
        public const string SORT_DIRECTION = "sortdirection";
        public const string HIERARCHY_KEY = "key";
        public const string MULTI_VALUE = "allowmultiplevals";
        public const string WRITE_ONCE = "overwritable";
    }
}
