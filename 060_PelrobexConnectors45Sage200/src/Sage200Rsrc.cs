/*
 * Exposes message and label strings as public static fields. Each field is filled from the
 * embedded resource set named in _resmgr when the class is first used. Every field is looked up by
 * a resource key spelled exactly like the field name. Adding a string therefore needs a resource
 * entry and a field with the same name.
 */
using System.Text;
using System.Resources;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Encode IMPORT messages and fixed strings into an external resource file
	/// </summary>
	public class Sage200Rsrc
	{
		/// <summary>
		/// The base name is the namespace-qualified resource name searched in this class's own
		/// assembly. It must stay above the string fields: static initializers run in textual
		/// order, so if it were declared below them it would still be null when they run, and type
		/// initialization would fail.
		/// </summary>
		private static ResourceManager _resmgr = new ResourceManager("Pelrobex.Connectors45.Sage200.Sage200RsrcSage2017Resources", typeof(Sage200Rsrc).Assembly);
		/// <summary>
		/// Each value is read once, during type initialization, for the current UI culture at that
		/// moment. Changing CurrentUICulture later does not refresh these fields.
		/// </summary>
		public static string ADDRESS = _resmgr.GetString("ADDRESS");
		/// <summary>
		/// ResourceManager.GetString returns null for a key missing from the resource set, so a
		/// missing entry shows up as a null field, not an exception.
		/// </summary>
		public static string ALL_PRODUCTS = _resmgr.GetString("ALL_PRODUCTS");
		/// <summary>
		/// If the resource set cannot be found at all, the first field's lookup throws. The whole
		/// class then fails with TypeInitializationException on every later use.
		/// </summary>
		public static string ANALYSIS_CODE = _resmgr.GetString("ANALYSIS_CODE");
		public static string BANK_ACCOUNT = _resmgr.GetString("BANK_ACCOUNT");
		/// <summary>
		/// The fields are public static and not readonly, so any code can overwrite a value, and
		/// the change is seen by all callers in the AppDomain.
		/// </summary>
		public static string BANK_VALIDATABLE_FIELDS = _resmgr.GetString("BANK_VALIDATABLE_FIELDS");
		public static string BATCH_NUMBER = _resmgr.GetString("BATCH_NUMBER");
		public static string CANNOT_IMPORT_FINANCIAL_EXCHANGE_RATE = _resmgr.GetString("CANNOT_IMPORT_FINANCIAL_EXCHANGE_RATE");
		public static string CASHFLOW_DATE_FIELD_REQUIRED = _resmgr.GetString("CASHFLOW_DATE_FIELD_REQUIRED");
		public static string CONTACT_EMPLOYEE = _resmgr.GetString("CONTACT_EMPLOYEE");
		public static string CONTACT_LISTS = _resmgr.GetString("CONTACT_LISTS");
		public static string CONTRA = _resmgr.GetString("CONTRA");
		public static string CUSTOMER = _resmgr.GetString("CUSTOMER");
		public static string DATE_OVERRIDE_REQUIRED = _resmgr.GetString("DATE_OVERRIDE_REQUIRED");
		public static string DELIVERY_ADDRESS = _resmgr.GetString("DELIVERY_ADDRESS");
		public static string DETAIL_LINE = _resmgr.GetString("DETAIL_LINE");
		public static string EDITABLE_ODBC_DATE_COLUMNS = _resmgr.GetString("EDITABLE_ODBC_DATE_COLUMNS");
		public static string EDITABLE_ODBC_NON_TEXT_COLUMNS = _resmgr.GetString("EDITABLE_ODBC_NON_TEXT_COLUMNS");
		public static string EMPLOYEE_EXPENSE_CLAIM_DATE_FIELD_REQUIRED = _resmgr.GetString("EMPLOYEE_EXPENSE_CLAIM_DATE_FIELD_REQUIRED");
		public static string ENQUIRY = _resmgr.GetString("ENQUIRY");
		public static string EXACT_MATCH_OPTION = _resmgr.GetString("EXACT_MATCH_OPTION");
		public static string EXCHANGE_GAIN_LOST = _resmgr.GetString("EXCHANGE_GAIN_LOST");
		public static string EXPENSE_CATEGORIES = _resmgr.GetString("EXPENSE_CATEGORIES");
		public static string EXPENSE_ITEMS = _resmgr.GetString("EXPENSE_ITEMS");
		public static string FULL_NOMINAL_CODE = _resmgr.GetString("FULL_NOMINAL_CODE");
		public static string FUND_TRANSFER = _resmgr.GetString("FUND_TRANSFER");
		public static string INTRASTAT_DISPATCH = _resmgr.GetString("INTRASTAT_DISPATCH");
		public static string INTRASTAT_RECEIPT = _resmgr.GetString("INTRASTAT_RECEIPT");
		public static string INVOICE_FOOTER = _resmgr.GetString("INVOICE_FOOTER");
		public static string INVOICE_HEADER = _resmgr.GetString("INVOICE_HEADER");
		public static string INVOICE_RECEIPT = _resmgr.GetString("INVOICE_RECEIPT");
		public static string IS_REQUIRED_PROPERTY = _resmgr.GetString("IS_REQUIRED_PROPERTY");
		public static string JOB = _resmgr.GetString("JOB");
		public static string JOB_ANALYSIS_FIELDS = _resmgr.GetString("JOB_ANALYSIS_FIELDS");
		public static string JOURNAL = _resmgr.GetString("JOURNAL");
		public static string JOURNAL_HEADER = _resmgr.GetString("JOURNAL_HEADER");
		public static string JOURNAL_HEADER_ODBC_PROPERTIES = _resmgr.GetString("JOURNAL_HEADER_ODBC_PROPERTIES");
		public static string JOURNAL_LINE_ODBC_PROPERTIES = _resmgr.GetString("JOURNAL_LINE_ODBC_PROPERTIES");
		public static string MATCHED = _resmgr.GetString("MATCHED");
		public static string MISSING_CONTRA_NOMINAL = _resmgr.GetString("MISSING_CONTRA_NOMINAL");
		public static string MISSING_DETAIL = _resmgr.GetString("MISSING_DETAIL");
		public static string MISSING_FULL_NOMINAL_CODE = _resmgr.GetString("MISSING_FULL_NOMINAL_CODE");
		public static string MISSING_INVOICE_HEADER_CURRENCY = _resmgr.GetString("MISSING_INVOICE_HEADER_CURRENCY");
		public static string MISSING_INVOICE_HEADER_TAX_CODE = _resmgr.GetString("MISSING_INVOICE_HEADER_TAX_CODE");
		public static string MISSING_JOURNAL = _resmgr.GetString("MISSING_JOURNAL");
		public static string MISSING_PAYMENT = _resmgr.GetString("MISSING_PAYMENT");
		public static string MISSING_REQUIRED_INVOICE_HEADER_FIELDS = _resmgr.GetString("MISSING_REQUIRED_INVOICE_HEADER_FIELDS");
		public static string MISSING_REQUIRED_JOURNAL_FIELDS = _resmgr.GetString("MISSING_REQUIRED_JOURNAL_FIELDS");
		public static string MULTIPLE = _resmgr.GetString("MULTIPLE");
		public static string MULTIPLE_ITEMS = _resmgr.GetString("MULTIPLE_ITEMS");
		public static string MULTIPLE_SECURITYS = _resmgr.GetString("MULTIPLE_SECURITYS");
		/// <summary>
		/// NEWLINE and NEW_LINE are separate keys with separate resource entries; each is looked up
		/// on its own.
		/// </summary>
		public static string NEWLINE = _resmgr.GetString("NEWLINE");
		public static string NEW_LINE = _resmgr.GetString("NEW_LINE");
		public static string NEW_TABLE = _resmgr.GetString("NEW_TABLE");
		public static string NOMINAL_ASSET = _resmgr.GetString("NOMINAL_ASSET");
		public static string NOMINAL_CODE = _resmgr.GetString("NOMINAL_CODE");
		public static string NOT_APPLICABLE = _resmgr.GetString("NOT_APPLICABLE");
		/// <summary>
		/// Entries are resolved one after another in declaration order, so one failing lookup stops
		/// every field below it from being set.
		/// </summary>
		public static string NOT_FOUND = _resmgr.GetString("NOT_FOUND");
		public static string NOT_FOUND_ANALYSIS = _resmgr.GetString("NOT_FOUND_ANALYSIS");
		public static string NOT_FOUND_BANK_ACCOUNT = _resmgr.GetString("NOT_FOUND_BANK_ACCOUNT");
		public static string NOT_FOUND_CASHFLOW_STAGES = _resmgr.GetString("NOT_FOUND_CASHFLOW_STAGES");
		public static string NOT_FOUND_CONTACT_EMPLOYEE = _resmgr.GetString("NOT_FOUND_CONTACT_EMPLOYEE");
		public static string NOT_FOUND_CONTACT_EMPLOYEE_EXPENSE_CLAIM = _resmgr.GetString("NOT_FOUND_CONTACT_EMPLOYEE_EXPENSE_CLAIM");
		public static string NOT_FOUND_CONTACT_LISTS = _resmgr.GetString("NOT_FOUND_CONTACT_LISTS");
		public static string NOT_FOUND_CURRENCY = _resmgr.GetString("NOT_FOUND_CURRENCY");
		public static string NOT_FOUND_DEPARTMENT = _resmgr.GetString("NOT_FOUND_DEPARTMENT");
		public static string NOT_FOUND_DISPATCH_ADDRESSES = _resmgr.GetString("NOT_FOUND_DISPATCH_ADDRESSES");
		public static string NOT_FOUND_EMPLOYEE = _resmgr.GetString("NOT_FOUND_EMPLOYEE");
		public static string NOT_FOUND_ENQUIRY = _resmgr.GetString("NOT_FOUND_ENQUIRY");
		public static string NOT_FOUND_EXPENSE_CATEGORY = _resmgr.GetString("NOT_FOUND_EXPENSE_CATEGORY");
		public static string NOT_FOUND_EXPENSE_ITEM = _resmgr.GetString("NOT_FOUND_EXPENSE_ITEM");
		public static string NOT_FOUND_FIXED_ASSET = _resmgr.GetString("NOT_FOUND_FIXED_ASSET");
		public static string NOT_FOUND_INVOICE = _resmgr.GetString("NOT_FOUND_INVOICE");
		public static string NOT_FOUND_INVOICE_HEADER = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER");
		public static string NOT_FOUND_INVOICE_HEADER_ACCOUNT = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_ACCOUNT");
		public static string NOT_FOUND_INVOICE_HEADER_ADDRESSES = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_ADDRESSES");
		public static string NOT_FOUND_INVOICE_HEADER_CREDIT_CARD = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_CREDIT_CARD");
		public static string NOT_FOUND_INVOICE_HEADER_CURRENCY = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_CURRENCY");
		public static string NOT_FOUND_INVOICE_HEADER_CURRENCY_RATE = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_CURRENCY_RATE");
		public static string NOT_FOUND_INVOICE_HEADER_FUND_STRUCTURE = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_FUND_STRUCTURE");
		public static string NOT_FOUND_INVOICE_HEADER_PAYMENT_CARD = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_PAYMENT_CARD");
		public static string NOT_FOUND_INVOICE_HEADER_SUPPLIER = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_SUPPLIER");
		public static string NOT_FOUND_INVOICE_HEADER_TAX_CODE = _resmgr.GetString("NOT_FOUND_INVOICE_HEADER_TAX_CODE");
		public static string NOT_FOUND_INVOICE_LINE_BENEFICIARY = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_BENEFICIARY");
		public static string NOT_FOUND_INVOICE_LINE_BENEFICIARY_ACCOUNT = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_BENEFICIARY_ACCOUNT");
		public static string NOT_FOUND_INVOICE_LINE_BENEFICIARY_ADDRESS = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_BENEFICIARY_ADDRESS");
		public static string NOT_FOUND_INVOICE_LINE_CURRENCY = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_CURRENCY");
		public static string NOT_FOUND_INVOICE_LINE_CURRENCY_RATE = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_CURRENCY_RATE");
		public static string NOT_FOUND_INVOICE_LINE_FUND_STRUCTURE = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_FUND_STRUCTURE");
		public static string NOT_FOUND_INVOICE_LINE_PAYMENT_BENEFICIARY = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_PAYMENT_BENEFICIARY");
		public static string NOT_FOUND_INVOICE_LINE_PAYMENT_BENEFICIARY_ACCOUNT = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_PAYMENT_BENEFICIARY_ACCOUNT");
		public static string NOT_FOUND_INVOICE_LINE_PAYMENT_BENEFICIARY_ADDRESS = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_PAYMENT_BENEFICIARY_ADDRESS");
		public static string NOT_FOUND_INVOICE_LINE_PAYMENT_MANDATE = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_PAYMENT_MANDATE");
		public static string NOT_FOUND_INVOICE_LINE_TAX_CODE = _resmgr.GetString("NOT_FOUND_INVOICE_LINE_TAX_CODE");
		public static string NOT_FOUND_JOB = _resmgr.GetString("NOT_FOUND_JOB");
		public static string NOT_FOUND_JOB_ANALYSIS = _resmgr.GetString("NOT_FOUND_JOB_ANALYSIS");
		public static string NOT_FOUND_JOURNAL = _resmgr.GetString("NOT_FOUND_JOURNAL");
		public static string NOT_FOUND_JOURNAL_CURRENCY = _resmgr.GetString("NOT_FOUND_JOURNAL_CURRENCY");
		public static string NOT_FOUND_JOURNAL_HEADER = _resmgr.GetString("NOT_FOUND_JOURNAL_HEADER");
		public static string NOT_FOUND_JOURNAL_LINE_ANALYSIS_CODE = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_ANALYSIS_CODE");
		public static string NOT_FOUND_JOURNAL_LINE_CURRENCY = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_CURRENCY");
		public static string NOT_FOUND_JOURNAL_LINE_CURRENCY_RATE = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_CURRENCY_RATE");
		public static string NOT_FOUND_JOURNAL_LINE_DEPARTMENT = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_DEPARTMENT");
		public static string NOT_FOUND_JOURNAL_LINE_FUND_STRUCTURE = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_FUND_STRUCTURE");
		public static string NOT_FOUND_JOURNAL_LINE_NOMINAL_ACCOUNT = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_NOMINAL_ACCOUNT");
		public static string NOT_FOUND_JOURNAL_LINE_TAX_CODE = _resmgr.GetString("NOT_FOUND_JOURNAL_LINE_TAX_CODE");
		public static string NOT_FOUND_PO_DETAIL_BREAKDOWN = _resmgr.GetString("NOT_FOUND_PO_DETAIL_BREAKDOWN");
		public static string NOT_FOUND_PO_INVOICE_NOMINAL_ANALYSIS = _resmgr.GetString("NOT_FOUND_PO_INVOICE_NOMINAL_ANALYSIS");
		public static string NOT_FOUND_PRODUCT = _resmgr.GetString("NOT_FOUND_PRODUCT");
		public static string NOT_FOUND_PRODUCT_ANALYSIS = _resmgr.GetString("NOT_FOUND_PRODUCT_ANALYSIS");
		public static string NOT_FOUND_REQUIRED_DB_CONNECTION_VALUE = _resmgr.GetString("NOT_FOUND_REQUIRED_DB_CONNECTION_VALUE");
		public static string NOT_FOUND_SALES_INVOICE_CHARGE = _resmgr.GetString("NOT_FOUND_SALES_INVOICE_CHARGE");
		public static string NOT_FOUND_SALES_INVOICE_CHARGE_ADDRESS = _resmgr.GetString("NOT_FOUND_SALES_INVOICE_CHARGE_ADDRESS");
		public static string NOT_FOUND_SALES_INVOICE_CHARGE_NOMINAL = _resmgr.GetString("NOT_FOUND_SALES_INVOICE_CHARGE_NOMINAL");
		public static string NOT_FOUND_SAMPLE_TSE_EXPENSE = _resmgr.GetString("NOT_FOUND_SAMPLE_TSE_EXPENSE");
		public static string NOT_FOUND_SUPPLIER_RETURN_LINE_PO_NOMINAL_ANALYSIS = _resmgr.GetString("NOT_FOUND_SUPPLIER_RETURN_LINE_PO_NOMINAL_ANALYSIS");
		public static string NOT_FOUND_SYSTEM_CURRENCY = _resmgr.GetString("NOT_FOUND_SYSTEM_CURRENCY");
		public static string NOT_FOUND_SYSTEM_NOMINAL_ACCOUNT = _resmgr.GetString("NOT_FOUND_SYSTEM_NOMINAL_ACCOUNT");
		public static string NOT_FOUND_SYSTEM_NOMINAL_ACCOUNT_VALUE = _resmgr.GetString("NOT_FOUND_SYSTEM_NOMINAL_ACCOUNT_VALUE");
		public static string NOT_FOUND_SYSTEM_TAX_CODE = _resmgr.GetString("NOT_FOUND_SYSTEM_TAX_CODE");
		public static string NOT_FOUND_SYSTEM_TAX_CODE_VALUE = _resmgr.GetString("NOT_FOUND_SYSTEM_TAX_CODE_VALUE");
		public static string NOT_FOUND_SYSTEM_TAX_RATE_VALUE = _resmgr.GetString("NOT_FOUND_SYSTEM_TAX_RATE_VALUE");
		public static string NOT_FOUND_TAX_CATEGORY_ANALYSIS = _resmgr.GetString("NOT_FOUND_TAX_CATEGORY_ANALYSIS");
		public static string NOT_FOUND_WIP_ANALYSIS = _resmgr.GetString("NOT_FOUND_WIP_ANALYSIS");
		public static string NOT_FOUND_WIP_DATE_TRANSFERRED_TO_LEDGER = _resmgr.GetString("NOT_FOUND_WIP_DATE_TRANSFERRED_TO_LEDGER");
		public static string NOT_FOUND_WORKS_ORDER_CLASSIFICATION_ANALYSIS = _resmgr.GetString("NOT_FOUND_WORKS_ORDER_CLASSIFICATION_ANALYSIS");
		public static string NOT_FOUND_WORKS_ORDER_REVISION_NUMBER = _resmgr.GetString("NOT_FOUND_WORKS_ORDER_REVISION_NUMBER");
		/// <summary>
		/// Each field holds whatever text the resource entry holds; whether a string is a format
		/// string depends only on the resource text and on how callers use it.
		/// </summary>
		public static string NOT_SELECTED = _resmgr.GetString("NOT_SELECTED");
		public static string NOT_SELECTED_OR_FOUND = _resmgr.GetString("NOT_SELECTED_OR_FOUND");
		public static string NOT_SET_AS_REQUIRED_FIELD_VALUE = _resmgr.GetString("NOT_SET_AS_REQUIRED_FIELD_VALUE");
		public static string NOT_SET_AS_REQUIRED_FOR_TRANSACTION = _resmgr.GetString("NOT_SET_AS_REQUIRED_FOR_TRANSACTION");
		public static string NOT_SUPPORTED_FOR_EXPENSE_LINES = _resmgr.GetString("NOT_SUPPORTED_FOR_EXPENSE_LINES");
		public static string NO_DETAIL_OR_CONTROL_ACCOUNT = _resmgr.GetString("NO_DETAIL_OR_CONTROL_ACCOUNT");
		public static string NO_SELECTED_CHARGE_TO_WORK_IN_PROGRESS_DATE_FIELD = _resmgr.GetString("NO_SELECTED_CHARGE_TO_WORK_IN_PROGRESS_DATE_FIELD");
		public static string NO_SELECTED_CORRECTION = _resmgr.GetString("NO_SELECTED_CORRECTION");
		public static string NO_SELECTED_FIELD_VALUE = _resmgr.GetString("NO_SELECTED_FIELD_VALUE");
		public static string NO_SELECTED_NOMINAL_ACCOUNT = _resmgr.GetString("NO_SELECTED_NOMINAL_ACCOUNT");
		public static string NO_SELECTED_PO_DETAIL_BREAKDOWN_DATE_FIELD = _resmgr.GetString("NO_SELECTED_PO_DETAIL_BREAKDOWN_DATE_FIELD");
		public static string NO_SELECTED_PO_DETAIL_BREAKDOWN_NOMINAL_CODE_FIELD = _resmgr.GetString("NO_SELECTED_PO_DETAIL_BREAKDOWN_NOMINAL_CODE_FIELD");
		public static string NO_SELECTED_PO_DETAIL_BREAKDOWN_QUANTITY_FIELD = _resmgr.GetString("NO_SELECTED_PO_DETAIL_BREAKDOWN_QUANTITY_FIELD");
		public static string NO_SELECTED_VALUE = _resmgr.GetString("NO_SELECTED_VALUE");
		public static string ONE_CORRECT_FIELD = _resmgr.GetString("ONE_CORRECT_FIELD");
		public static string OPPORTUNITY = _resmgr.GetString("OPPORTUNITY");
		public static string OPPORTUNITY_DATE_FIELD_REQUIRED = _resmgr.GetString("OPPORTUNITY_DATE_FIELD_REQUIRED");
		public static string PART_MATCH_OPTION = _resmgr.GetString("PART_MATCH_OPTION");
		public static string PAYMENT_DATE_FIELD_REQUIRED = _resmgr.GetString("PAYMENT_DATE_FIELD_REQUIRED");
		public static string PO_DETAIL_BREAKDOWN = _resmgr.GetString("PO_DETAIL_BREAKDOWN");
		public static string PO_INVOICE_NOMINAL_ANALYSIS = _resmgr.GetString("PO_INVOICE_NOMINAL_ANALYSIS");
		public static string PRODUCT = _resmgr.GetString("PRODUCT");
		public static string PRODUCT_ANALYSIS_FIELDS = _resmgr.GetString("PRODUCT_ANALYSIS_FIELDS");
		public static string PROGRESS_PAYMENT = _resmgr.GetString("PROGRESS_PAYMENT");
		public static string PROGRESS_PAYMENT_LINE = _resmgr.GetString("PROGRESS_PAYMENT_LINE");
		public static string REMOTE_IMPORT = _resmgr.GetString("REMOTE_IMPORT");
		public static string RUN_JOURNAL_FROM_JOURNAL = _resmgr.GetString("RUN_JOURNAL_FROM_JOURNAL");
		public static string SALES_INVOICE_CHARGE = _resmgr.GetString("SALES_INVOICE_CHARGE");
		public static string SECURITY = _resmgr.GetString("SECURITY");
		public static string SPACE = _resmgr.GetString("SPACE");
		public static string SUPPLIER = _resmgr.GetString("SUPPLIER");
		public static string SUPPLIER_DISPATCH_ADDRESSES = _resmgr.GetString("SUPPLIER_DISPATCH_ADDRESSES");
		public static string SUPPLIER_DISPATCH_ADDRESSES_ODBC_PROPERTIES = _resmgr.GetString("SUPPLIER_DISPATCH_ADDRESSES_ODBC_PROPERTIES");
		public static string SUPPLIER_RETURN_LINE_PO_NOMINAL_ANALYSIS = _resmgr.GetString("SUPPLIER_RETURN_LINE_PO_NOMINAL_ANALYSIS");
		public static string SYSTEM_CURRENCY = _resmgr.GetString("SYSTEM_CURRENCY");
		public static string SYSTEM_NOMINAL_ACCOUNT = _resmgr.GetString("SYSTEM_NOMINAL_ACCOUNT");
		public static string SYSTEM_TAX_CODE = _resmgr.GetString("SYSTEM_TAX_CODE");
		public static string TSE_EXPENSE = _resmgr.GetString("TSE_EXPENSE");
		public static string TSE_EXPENSE_TAX_POINT_DATE_FIELD_REQUIRED = _resmgr.GetString("TSE_EXPENSE_TAX_POINT_DATE_FIELD_REQUIRED");
		public static string TSE_PROCESSING_COLUMNS_ALREADY_HAVE_VALUES = _resmgr.GetString("TSE_PROCESSING_COLUMNS_ALREADY_HAVE_VALUES");
		public static string UNKNOWN = _resmgr.GetString("UNKNOWN");
		public static string USE_NOMINAL_CODE = _resmgr.GetString("USE_NOMINAL_CODE");
		public static string VIABILITY_DATE_FIELD_REQUIRED = _resmgr.GetString("VIABILITY_DATE_FIELD_REQUIRED");
		public static string WORKS_ORDER = _resmgr.GetString("WORKS_ORDER");
		/// <summary>
		/// The block above is in alphabetical key order, but these last entries are not, so look
		/// here as well when searching for a key.
		/// </summary>
		public static string GENERAL_FIELD_BASE_FIELD_REQUIRED_ERROR = _resmgr.GetString("GENERAL_FIELD_BASE_FIELD_REQUIRED_ERROR");
		/// <summary>
		/// AnalysisCodeHelper.SetMappedAnalysisCode passes this to string.Format with the friendly
		/// field name as {0} and the rejected value as {1}. Its resource text must use no
		/// placeholder above {1}, or string.Format throws FormatException.
		/// </summary>
		public static string GENERIC_FIELD_REFERENCE_ERROR = _resmgr.GetString("GENERIC_FIELD_REFERENCE_ERROR");
		public static string GENERIC_SECOND_PASS_FIELD_ERROR = _resmgr.GetString("GENERIC_SECOND_PASS_FIELD_ERROR");
		public static string IMPORT_LOCATION = _resmgr.GetString("IMPORT_LOCATION");
		public static string INVALID_BANK_ACCOUNT_FIELD = _resmgr.GetString("INVALID_BANK_ACCOUNT_FIELD");
		public static string INVALID_ID_BANK_ACCOUNT_RESULT = _resmgr.GetString("INVALID_ID_BANK_ACCOUNT_RESULT");
		/// <summary>
		/// Last field initialized; the type is fully usable only after this lookup completes.
		/// </summary>
		public static string INVALID_ONER_BANK_ACCOUNT_RESULT = _resmgr.GetString("INVALID_ONER_BANK_ACCOUNT_RESULT");

	}
}
