/*
 * Shared names for the SageCRM connector: SData URL templates, metadata attribute names, and
 * entity ids paired with the column prefixes their field names carry, such as comp_ for company.
 * Most are compile-time constants; the field-name lists are static readonly arrays, so their
 * elements can still be changed at runtime.
 */
namespace Pelrobex.Connectors.SageCRM
{
    [System.Runtime.InteropServices.ComVisible(false)]
	public class SageCRMConstants
	{	// Constants
		public const string ID = "id";

		/// <summary>
		/// {0} is the server host and {1} is the next path segment; SDataRequester puts the
		/// connection string's scheme and port in place of the http written here.
		/// </summary>
		public const string SDATA_BASE_URL = "http://{0}/sdata/{1}j/sagecrm/-/";
		/// <summary>
		/// Same template as SDATA_BASE_URL with $schema appended, so it addresses the metadata
		/// schema rather than the data feeds.
		/// </summary>
		public const string SDATA_META_DATA_URL = "http://{0}/sdata/{1}j/sagecrm/-/$schema";

		public const string SDATA_ELEM_ATTRIB_PLURAL = "pluralName";
		public const string SDATA_ELEM_ATTRIB_SELECT_TYPE = "selecttype";
		public const string SDATA_ELEM_ATTRIB_RELATIONSHIP_VAL_CHILD = "child";
		public const string SDATA_ELEM_ATTRIB_RELATIONSHIP_VAL_ASSOCIATION = "association";

		/// <summary>
		/// Matches the underscore that ends each entity's field prefix, such as comp_.
		/// </summary>
		public const string ENTTITY_PREFIX_SEPARATOR = "_";
		
		public const string REC_IMPORT_ATTRIB_IDENTIFIER_FLD = "idfld";
		public const string ELEM_ATTRIB_RELATIONSHIP = "relationship";

		public const string VIEW_PREFIX = "";

		/// <summary>
		/// Unprefixed field names of the phone, email and address entities. The arrays are
		/// writable, so a caller that changes an element changes it for every other user.
		/// </summary>
		public readonly static string[] PHONE_FIELDS 	= { "countrycode", "areacode", "number" };
		public readonly static string[] EMAIL_FIELDS 	= { "emailaddress" };

		public readonly static string[] ADDRESS_FIELDS =
		{
			"address1",
			"address2",
			"address3",
			"address4",
			"address5",
			"city",
			"state",
			"country",
			"postcode",
			"isdefault",
		};

		public const int 		DEFAULT_ENTITY_ID 			= 0;

		public const string 	COMPANY_ENTITY_ID 			= "company";
		public const string 	COMPANY_FIELD_PFX 			= "comp_";
		public const string 	COMPANY_FIELD_PERSON_CHILD 	= "people";

		public const string 	PHONE_ENTITY_ID 			= "phone";
		public const string 	PHONE_FIELD_PFX 			= "phon_";

		public const string 	PHONE_LINK_ENTITY_ID 		= "phonelink";
		public const string 	PHONE_LINK_FIELD_PFX 		= "plink_";

		public const string 	EMAIL_ENTITY_ID 			= "email";
		public const string 	EMAIL_ENTITY_PFX 			= "emai_";

		public const string 	EMAIL_LINK_ENTITY_ID 		= "emaillink";
		public const string 	EMAIL_LINK_FIELD_PFX 		= "elink_";
		public const string		LINK_ENTITY_TYPE_FIELD 		= "type";

		public const string 	ADDRESS_ENTITY_ID 			= "address";
		public const string 	ADDRESS_FIELD_PFX 			= "addr_";
		public const string 	IS_DEFAULT_ADDRESS_FIELD 	= "isdefault";
		/// <summary>
		/// Evaluates to addr_isdefault, the prefixed column form of the isdefault flag listed in
		/// ADDRESS_FIELDS.
		/// </summary>
		public const string 	ADDRESS_FIELD_DEFAULT 		= ADDRESS_FIELD_PFX + IS_DEFAULT_ADDRESS_FIELD;

		public const string 	ADDRESS_LINK_ENTITY_ID 		= "address_link";
		public const string 	ADDRESS_LINK_FIELD_PFX 		= "adli_";

		public const string		PERSON_ENTITY_ID 			= "person";
		public const string 	PERSON_ENTITY_PFX 			= "pers_";

		public const string 	PERSON_LINK_ENTITY_ID 		= "person_link";
		public const string 	PERSON_LINK_FIELD_PFX 		= "peli_";

		public const string 	ORDER_ENTITY_ID 			= "orders";
		public const string 	ORDER_FIELD_PFX 			= "orde_";

		public const string 	ORD_ITEMS_ENTITY_ID 		= "orderitems";
		public const string 	ORD_ITEMS_FIELD_PFX 		= "orit_";

		public const string 	QUOTE_ENTITY_ID 			= "quotes";
		public const string 	QUOTE_FIELD_PFX 			= "quot_";

		public const string 	QUOT_ITEMS_ENTITY_ID 		= "quoteitems";
		public const string 	QUOT_ITEMS_FIELD_PFX 		= "quit_";

		public const string 	NOTES_ENTITY_ID 			= "notes";
		public const string 	NOTES_FIELD_PFX 			= "note_";

		/// <summary>
		/// Unlike most entity ids this one is mixed case, and its prefix bord_ does not echo the
		/// entity name. Custom_SysParams with Parm_ is likewise mixed case.
		/// </summary>
		public const string 	CUST_ENTITY_ID 				= "Custom_Tables";
		public const string 	CUST_FIELD_PFX 				= "bord_";

		public const string 	COMM_ENTITY_ID 				= "communication";
		public const string 	COMM_FIELD_PFX 				= "comm_";

		public const string 	CASE_ENTITY_ID 				= "cases";
		public const string 	CASE_FIELD_PFX 				= "case_";

		public const string 	OPPORTUNITY_ENTITY_ID 		= "opportunity";
		public const string 	OPPORTUNITY_FIELD_PFX 		= "oppo_";

		public const string 	SOLUTION_ENTITY_ID 			= "solutions";
		public const string 	SOLUTION_FIELD_PFX 			= "soln_";

		public const string 	SOLUTION_LINK_ENTITY_ID 	= "solutionlink";
		public const string 	SOLUTION_LINK_FIELD_PFX 	= "slnk_";

		public const string 	SYS_PARAMS_ENTITY_ID 		= "Custom_SysParams";
		public const string 	SYS_PARAMS_FIELD_PFX 		= "Parm_";

		public const string 	CUSTOM_CAPTION_ENTITY_ID 	= "custom_captions";
		public const string 	CUSTOM_CAPTION_FIELD_PFX 	= "capt_";

		public const string 	CUSTOM_EDITS_ENTITY_ID 		= "custom_edits";
		public const string 	CUSTOM_EDITS_FIELD_PFX 		= "colp_";

		public const string		INLINE_FIELD_SEPARATOR		= "-";
		/// <summary>
		/// Evaluates to comp_person-, joining the company prefix, the person entity id and
		/// INLINE_FIELD_SEPARATOR.
		/// </summary>
		public const string 	INLINE_COMPANY_CONTACT_FIELD_PFX = COMPANY_FIELD_PFX + PERSON_ENTITY_ID + INLINE_FIELD_SEPARATOR;

		/// <summary>
		/// A string "0", unlike DEFAULT_ENTITY_ID, which is the integer 0.
		/// </summary>
		public const string 	NEW_RECORD_ID 				= "0";
	}
}
