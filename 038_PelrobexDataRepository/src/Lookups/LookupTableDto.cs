/*
 * Serializable layout of a lookup table: an id, a description, a label for the lookup value and a
 * ShowKey flag. For each of twenty numbered fields it has a group of four settings: Enabled, Name,
 * Type (a DynamicFieldType) and Def. That makes 84 properties in all, 80 of them in the repeated
 * groups, which use the same numbers as the Fld01 to Fld20 strings of LookupEntryDto. No method
 * here reads, checks or relates these values; the class only carries them.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using Pelrobex.Resources;
    
    [Serializable]
    public class LookupTableDto
    {
        /// <summary>
        /// LookupId has no initializer, so it is null on a new instance.
        /// </summary>
        public String LookupId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Description also stays null until set, unlike the Description of LookupDto and
        /// LookupEntryDto, which default to String.Empty.
        /// </summary>
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        /// LookupValueLabel is the only string in this class with a String.Empty default; every
        /// FldNNName and FldNNDef starts as null.
        /// </summary>
        public String LookupValueLabel
        {
            get;
            set;
        } = String.Empty;
        
        /// <summary>
        /// ShowKey defaults to false when not set.
        /// </summary>
        public Boolean ShowKey
        {
            get;
            set;
        }

        /// <summary>
        /// Every FldNNEnabled defaults to false, so all twenty fields start disabled until a caller
        /// turns them on one by one.
        /// </summary>
        public Boolean Fld01Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Fld01Name is null until set; nothing here requires a name when Fld01Enabled is true, or
        /// keeps names unique across the twenty groups.
        /// </summary>
        public String Fld01Name
        {
            get;
            set;
        }

        /// <summary>
        /// An unset Fld01Type holds DynamicFieldType's zero value, like every other Type property
        /// here.
        /// </summary>
        public DynamicFieldType Fld01Type
        {
            get;
            set;
        }

        /// <summary>
        /// The default is kept as a plain string whatever Fld01Type says; this class neither
        /// converts it nor checks it against the chosen type.
        /// </summary>
        public String Fld01Def
        {
            get;
            set;
        }

        /// <summary>
        /// Fld02 to Fld20 repeat the Fld01 group exactly: Enabled false, Name and Def null, and
        /// Type at the enum's zero value on a new instance.
        /// </summary>
        public Boolean Fld02Enabled
        {
            get;
            set;
        }

        public String Fld02Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld02Type
        {
            get;
            set;
        }

        public String Fld02Def
        {
            get;
            set;
        }

        public Boolean Fld03Enabled
        {
            get;
            set;
        }

        public String Fld03Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld03Type
        {
            get;
            set;
        }

        public String Fld03Def
        {
            get;
            set;
        }

        public Boolean Fld04Enabled
        {
            get;
            set;
        }

        public String Fld04Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld04Type
        {
            get;
            set;
        }

        public String Fld04Def
        {
            get;
            set;
        }

        public Boolean Fld05Enabled
        {
            get;
            set;
        }

        public String Fld05Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld05Type
        {
            get;
            set;
        }

        public String Fld05Def
        {
            get;
            set;
        }

        /// <summary>
        /// Each group stands alone: enabling Fld06 does not need Fld01 to Fld05 to be enabled,
        /// because nothing here enforces contiguous fields.
        /// </summary>
        public Boolean Fld06Enabled
        {
            get;
            set;
        }

        public String Fld06Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld06Type
        {
            get;
            set;
        }

        public String Fld06Def
        {
            get;
            set;
        }

        public Boolean Fld07Enabled
        {
            get;
            set;
        }

        public String Fld07Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld07Type
        {
            get;
            set;
        }

        public String Fld07Def
        {
            get;
            set;
        }

        public Boolean Fld08Enabled
        {
            get;
            set;
        }

        public String Fld08Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld08Type
        {
            get;
            set;
        }

        public String Fld08Def
        {
            get;
            set;
        }

        public Boolean Fld09Enabled
        {
            get;
            set;
        }

        public String Fld09Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld09Type
        {
            get;
            set;
        }

        public String Fld09Def
        {
            get;
            set;
        }

        /// <summary>
        /// Fld10 is the midpoint of the twenty groups; its four properties follow the same naming
        /// pattern, FldNN plus Enabled, Name, Type or Def.
        /// </summary>
        public Boolean Fld10Enabled
        {
            get;
            set;
        }

        public String Fld10Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld10Type
        {
            get;
            set;
        }

        public String Fld10Def
        {
            get;
            set;
        }

        public Boolean Fld11Enabled
        {
            get;
            set;
        }

        public String Fld11Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld11Type
        {
            get;
            set;
        }

        public String Fld11Def
        {
            get;
            set;
        }

        public Boolean Fld12Enabled
        {
            get;
            set;
        }

        public String Fld12Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld12Type
        {
            get;
            set;
        }

        public String Fld12Def
        {
            get;
            set;
        }

        public Boolean Fld13Enabled
        {
            get;
            set;
        }

        public String Fld13Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld13Type
        {
            get;
            set;
        }

        public String Fld13Def
        {
            get;
            set;
        }

        /// <summary>
        /// Groups are separate named properties, not an array or list, so code that handles a given
        /// field must name that group's properties or reach them by reflection.
        /// </summary>
        public Boolean Fld14Enabled
        {
            get;
            set;
        }

        public String Fld14Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld14Type
        {
            get;
            set;
        }

        public String Fld14Def
        {
            get;
            set;
        }

        public Boolean Fld15Enabled
        {
            get;
            set;
        }

        public String Fld15Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld15Type
        {
            get;
            set;
        }

        public String Fld15Def
        {
            get;
            set;
        }

        public Boolean Fld16Enabled
        {
            get;
            set;
        }

        public String Fld16Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld16Type
        {
            get;
            set;
        }

        public String Fld16Def
        {
            get;
            set;
        }

        public Boolean Fld17Enabled
        {
            get;
            set;
        }

        public String Fld17Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld17Type
        {
            get;
            set;
        }

        public String Fld17Def
        {
            get;
            set;
        }

        /// <summary>
        /// Fld18 to Fld20 have the same defaults and the same lack of cross-checks as the earlier
        /// groups.
        /// </summary>
        public Boolean Fld18Enabled
        {
            get;
            set;
        }

        public String Fld18Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld18Type
        {
            get;
            set;
        }

        public String Fld18Def
        {
            get;
            set;
        }

        public Boolean Fld19Enabled
        {
            get;
            set;
        }

        public String Fld19Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld19Type
        {
            get;
            set;
        }

        public String Fld19Def
        {
            get;
            set;
        }

        /// <summary>
        /// Fld20 is the last group. The class has no count or collection of fields, so twenty is
        /// fixed by the property names themselves.
        /// </summary>
        public Boolean Fld20Enabled
        {
            get;
            set;
        }

        public String Fld20Name
        {
            get;
            set;
        }

        public DynamicFieldType Fld20Type
        {
            get;
            set;
        }

        /// <summary>
        /// Fld20Def is the final property; like every Def, it is a string with no initializer.
        /// </summary>
        public String Fld20Def
        {
            get;
            set;
        }
    }
}
