/*
 * Carries plain settable data with no logic or validation; each property holds whatever the caller
 * last assigned, and defaults are false, null or zero.
 */
namespace Pelrobex.Data.Transform {
    public class TransformTaskFieldReplacement {

        public bool IsCustomReplacement {
            get;
            set;
        }

        public string RecordId {
            get;
            set;
        }

        public string FieldId {
            get;
            set;
        }

        public bool IsLongFieldName {
            get;
            set;
        }

        /// <summary>
        /// Nothing checks ReplacementStart against ReplacementEnd, so any ints are kept.
        /// </summary>
        public int ReplacementStart {
            get;
            set;
        }

        public int ReplacementEnd {
            get;
            set;
        }

        public object Value {
            get;
            set;
        }

        public bool HasField {
            get;
            set;
        }
    }
}
