namespace Pelrobex.Connectors.SageCRM
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class SageCRMConstants
    {
        /// <summary>
        /// Identifier for web service field showing the record id.
        /// </summary>
        public const string ID = "id";

        /// <summary>
        /// Format placeholders: {0} is the host and {1} sits just before the literal "j" in the
        /// path segment; callers must supply both through string.Format. The request takes the
        /// scheme and port of the system's connection string.
        /// </summary>
        public const string SDATA_BASE_URL = @"http://{0}/sdata/{1}j/sagecrm/-/";
        /// <summary>
        /// Built by concatenation, so it carries the same two placeholders as the base URL and must
        /// be formatted the same way.
        /// </summary>
        public const string SDATA_META_DATA_URL = SDATA_BASE_URL + "$schema";
        public const string SDATA_ELEM_ATTRIB_PLURAL = "pluralName";
        public const string SDATA_ELEM_ATTRIB_SELECT_TYPE = "selecttype";
        public const string SDATA_ELEM_ATTRIB_RELATIONSHIP_VAL_CHILD = "child";
        public const string SDATA_ELEM_ATTRIB_RELATIONSHIP_VAL_ASSOCIATION = "association";

        /// <summary>
        /// The separator between the view or entity prefix and the field name.
        /// e.g.: addr_city.
        /// </summary>
        public const string ENTTITY_PREFIX_SEPARATOR = "_";

        /// <summary>
        /// The entity prefix for the ???_FIELD_PFX constants are entity identifiers, except the importId for a view, 
        /// which is prefixed by view_ in SDATA. However, it might be used in the future, so the view prefix
        /// is defined as an empty string.
        /// </summary>
        public const string VIEW_PREFIX = "";

        /// <summary>
        /// The entity id to use when importing data for a view, whose name is the whole of the entity id.
        /// </summary>
        public const int DEFAULT_ENTITY_ID = 0;

        /// <summary>
        /// The import id for the Company view.
        /// </summary>
        public const string COMPANY_ENTITY_ID = @"company";

        /// <summary>
        /// The prefix for fields attached to the Company view.
        /// </summary>
        public const string COMPANY_FIELD_PFX = @"comp_";

        /// <summary>
        /// The Sage CRM web service element identifier for children of type Person.
        /// </summary>
        public const string COMPANY_FIELD_PERSON_CHILD = @"people";

        /// <summary>
        /// The view id for the Phone view in SOAP SDATA.
        /// </summary>
        public const string PHONE_ENTITY_ID = @"phone";

        /// <summary>
        /// The field prefix for fields attached to the Phone view.
        /// </summary>
        public const string PHONE_FIELD_PFX = @"phon_";

        //	phon_id, phon_countrycode, phon_areacode and phon_number

        public const string PHONE_LINK_ENTITY_ID = @"phonelink";
        public const string PHONE_LINK_FIELD_PFX = @"plink_";
        /// <summary>
        /// Field suffixes without prefix; prepend PHONE_FIELD_PFX to get names such as
        /// phon_areacode.
        /// </summary>
        public static readonly string[] PHONE_FIELDS = { "countrycode", "areacode", "number" };

        public const string EMAIL_ENTITY_ID = @"email";
        public const string EMAIL_ENTITY_PFX = @"emai_";
        /// <summary>
        /// Suffixes only; prepend EMAIL_ENTITY_PFX to get the full field name.
        /// </summary>
        public static readonly string[] EMAIL_FIELDS = { "emailaddress" };

        public const string EMAIL_LINK_ENTITY_ID = @"emaillink";
        public const string EMAIL_LINK_FIELD_PFX = @"elink_";

        public const string LINK_ENTITY_TYPE_FIELD = @"type";

        public const string ADDRESS_ENTITY_ID = @"address";
        public const string ADDRESS_FIELD_PFX = @"addr_";
        /// <summary>
        /// IS_DEFAULT_ADDRESS_FIELD is declared below, which is fine because it is a const; the
        /// array is filled at type initialisation.
        /// </summary>
        public static readonly string[] ADDRESS_FIELDS = { "address1", "address2", "address3", "address4", "address5", "city", "state", "country", "postcode", IS_DEFAULT_ADDRESS_FIELD };
        public const string IS_DEFAULT_ADDRESS_FIELD = "isdefault";
        /// <summary>
        /// Equals ADDRESS_FIELD_PFX + IS_DEFAULT_ADDRESS_FIELD; change all three together.
        /// </summary>
        public const string ADDRESS_FIELD_DEFAULT = "addr_isdefault";

        public const string ADDRESS_LINK_ENTITY_ID = @"address_link";
        public const string ADDRESS_LINK_FIELD_PFX = @"adli_";

        public const string PERSON_ENTITY_ID = @"person";
        public const string PERSON_ENTITY_PFX = @"pers_";

        public const string PERSON_LINK_ENTITY_ID = @"person_link";
        public const string PERSON_LINK_FIELD_PFX = @"peli_";

        public const string ORDER_ENTITY_ID = @"orders";
        public const string ORDER_FIELD_PFX = @"orde_";

        public const string ORD_ITEMS_ENTITY_ID = @"orderitems";
        public const string ORD_ITEMS_FIELD_PFX = @"orit_";

        public const string QUOTE_ENTITY_ID = @"quotes";
        public const string QUOTE_FIELD_PFX = @"quot_";

        public const string QUOT_ITEMS_ENTITY_ID = @"quoteitems";
        public const string QUOT_ITEMS_FIELD_PFX = @"quit_";

        public const string NOTES_ENTITY_ID = @"notes";
        public const string NOTES_FIELD_PFX = @"note_";

        /// <summary>
        /// Unlike the other entity ids, this one and SYS_PARAMS_ENTITY_ID begin with a capital
        /// letter; keep the case as written.
        /// </summary>
        public const string CUST_ENTITY_ID = @"Custom_Tables";
        public const string CUST_FIELD_PFX = @"bord_";

        public const string COMM_ENTITY_ID = @"communication";
        public const string COMM_FIELD_PFX = @"comm_";

        public const string CASE_ENTITY_ID = @"cases";
        public const string CASE_FIELD_PFX = @"case_";

        public const string OPPORTUNITY_ENTITY_ID = @"opportunity";
        public const string OPPORTUNITY_FIELD_PFX = @"oppo_";

        public const string SOLUTION_ENTITY_ID = @"solutions";
        public const string SOLUTION_FIELD_PFX = @"soln_";

        public const string SOLUTION_LINK_ENTITY_ID = @"solutionlink";
        public const string SOLUTION_LINK_FIELD_PFX = @"slnk_";

        public const string SYS_PARAMS_ENTITY_ID = @"Custom_SysParams";
        /// <summary>
        /// Capitalised prefix, unlike the other lowercase prefixes.
        /// </summary>
        public const string SYS_PARAMS_FIELD_PFX = @"Parm_";

        public const string CUSTOM_CAPTION_ENTITY_ID = @"custom_captions";
        public const string CUSTOM_CAPTION_FIELD_PFX= @"capt_";

        public const string INLINE_FIELD_SEPARATOR = @"-";
        /// <summary>
        /// Evaluates to "comp_person-"; any change to COMPANY_FIELD_PFX, PERSON_ENTITY_ID or
        /// INLINE_FIELD_SEPARATOR changes this prefix too.
        /// </summary>
        public const string INLINE_COMPANY_CONTACT_FIELD_PFX = COMPANY_FIELD_PFX+PERSON_ENTITY_ID+INLINE_FIELD_SEPARATOR;
    }
}
