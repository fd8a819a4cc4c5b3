/*
 * Holds the fixed strings and integers the Sage 300 connector needs to talk to the Accpac API.
 * These are trace settings, view identifiers grouped by module, field names, batch-type codes,
 * message templates with %n tokens, and four receipt-batch filter expressions assembled from other
 * constants. Nothing here keeps state or runs code: every member is a compile-time const, so each
 * value is copied into the code that reads it and no initialisation order applies. Most view
 * identifiers are six characters, a two-letter program prefix plus four digits. Header, detail and
 * optional-field views of one document type are declared next to each other.
 */
namespace Pelrobex.Connectors45.Sage300
{
    ///
    /// Contains Constants specific to Sage 300 / Accpac
    ///

    class Constants
    {
        //Sage300 Trace File Environment Variable Name
        public const string TRACE_OPT = "ACCPACTRACE";
        /// <summary>
        /// A bare file name with no directory part, unlike TRACE_OPT, which names an environment
        /// variable; the two are separate values and nothing in this class joins them.
        /// </summary>
        public const string ACCPAC_TRACE_FILE_NAME = "AccpacTrace.log";

        //Sage300 connector assembly name
        public const string SAGE300_ASSEMBLY = "Pelrobex.Connectors45.Sage300";

        //AccpacComponentCoordinator ProgramID
        public const string ACCPAC_COMP_COORD_APP_ID = "CS";
        //AccpacComponentCoordinator ComponentViewID
        public const string ACCPAC_COMP_COORD_VIEW_ID = "CS0001";
        //AccpacComponentCoordinator XML Attributes
        public const string XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT = "systemid";
        /// <summary>
        /// These attribute names are lowercase, while the field names further down are uppercase;
        /// XML attribute matching is case-sensitive, so "systemid" and "SystemId" count as
        /// different attributes. ACCPAC_COMP_COORD_VIEW_ID above holds the same text as
        /// ACCPAC_VIEW_CS_COMPANY below, so either name yields CS0001.
        /// </summary>
        public const string XML_ATTR_ACCPAC_COMP_COORD_UPDATE_OPT = "updateoperation";
        /// <summary>
        /// The constant is named for a transaction type but its text is "importid"; anything
        /// reading the attribute matches on this string, not on the constant's name.
        /// </summary>
        public const string XML_ATTR_ACCPAC_COMP_COORD_TRAN_TYPE_OPT = "importid";

        //Errors & Warnings
        public const string ACCPAC_VIEW_API_ERR_MSG = "Accpac API Error";
        /// <summary>
        /// Plain text with no tokens, written as a dotted label rather than a sentence, so it can
        /// be used as is without substitution.
        /// </summary>
        public const string ACCPAC_VIEW_API_ERR_SRC_MSG = "ViewWrapper.AccpacAPI";
        /// <summary>
        /// %1 is a literal token, not a .NET composite-format item: string.Format only replaces
        /// {0}-style items, so "%1" has to be replaced as text. With 42 in its place the message
        /// reads "Batch 42 was not posted due to errors during import."
        /// </summary>
        public const string ACCPAC_VIEW_API_COULD_NOT_POST_MSG = "Batch %1 was not posted due to errors during import.";
        /// <summary>
        /// The two tokens are the id found and the id required, in that order. With %1 = AP0022 and
        /// %2 = AP0021 the text becomes "Invalid record id [AP0022] for top record. Record id must
        /// be [AP0021]."
        /// </summary>
        public const string ACCPAC_INVALID_ENTRY_TRAN_ID_MSG = "Invalid record id [%1] for top record. Record id must be [%2].";

        /// <summary>
        /// These two are integers, unlike the string identifiers around them; they are independent
        /// constants that hold the same value, so changing one leaves the other unchanged.
        /// </summary>
        public const int ACCPAC_TAX_AUTHORITIES = 5;
        public const int ACCPAC_SALESPERSONS = 5;
        /// <summary>
        /// From here the strings are field names inside views rather than view identifiers; they
        /// are uppercase words with no module prefix.
        /// </summary>
        public const string ACCPAC_FLD_DTL_MATCH_BY_FLD = "MATCHMTD";
        public const string ACCPAC_FLD_POST_BATCH = "POSTCREATEDBATCH";
        public const string ACCPAC_FLD_DELETE_BATCH = "DELEMPTYBATCH";
        /// <summary>
        /// This prefix is put in front of a batch description. For example, the default description
        /// becomes "Deleted - Pelrobex IMan Import Batch".
        /// </summary>
        public const string ACCPAC_DELETE_BATCH_PFX_DESC = "Deleted - ";
        /// <summary>
        /// Joined to the prefix above, the default gives a 36-character description: 10 characters
        /// from "Deleted - " and 26 from this text.
        /// </summary>
        public const string ACCPAC_DEFAULT_BATCH_DESC = "Pelrobex IMan Import Batch";
        public const string ACCPAC_FLD_DTL_COMMENT = "DTLCOMMENT";
        public const string ACCPAC_FLD_DTL_INSTR = "DTLINSTR";
        public const string ACCPAC_FLD_INSERT_AT_END = "INSERTATEND";

        // ZOPTFIELDS Constants
        public const string ACCPAC_OPTFLD_FLD_OPTFLD_ID = "OPTFIELD";
        /// <summary>
        /// Field names for optional-field rows. The ZOPTFIELDS heading is only a comment; no
        /// constant holds that text.
        /// </summary>
        public const string ACCPAC_OPTFLD_FLD_VALUE_ID = "VALUE";
        public const string ACCPAC_OPTFLD_FLD_SET_ID = "SWSET";
        public const string ACCPAC_OPTFLD_FLD_TYPE_ID = "TYPE";
        public const string ACCPAC_OPTFLD_FLD_AUTO_INSERT = "INITFLAG";

        // ZOPTFIELDS Setup Fields
        public const string ACCPAC_OPTFLD_SETUP_FLD_LOCN_ID = "LOCATION";


        // VIEW IDENTIFIERS

        // COMMON

        // CS - COMPANIES
        public const string ACCPAC_VIEW_CS_COMPANY = "CS0001";
        // CS - QUERY
        public const string ACCPAC_VIEW_CS_QUERY = "CS0120";
        // CS - CURRENCY RATES
        public const string ACCPAC_VIEW_CS_RATES_HDR = "CS0005";
        /// <summary>
        /// Header and detail are consecutive here, but the file keeps no such rule: IC adjustments
        /// use IC0120 for the header and IC0110 for the detail, and OE orders OE0520 and OE0500.
        /// Each id therefore has to come from its own constant rather than being computed from a
        /// neighbour.
        /// </summary>
        public const string ACCPAC_VIEW_CS_RATES_DTL = "CS0006";
        // CS - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_CS_OPT_HDR = "CS0011";
        /// <summary>
        /// The CS optional-field pair; other modules declare their own optional-field views below,
        /// such as AP0500 and AR0500.
        /// </summary>
        public const string ACCPAC_VIEW_CS_OPT_DTL = "CS0012";

        // BK - BANK CURRENCY SETUP
        public const string ACCPAC_VIEW_BK_BANK_CURRENCIES = "BK0002";

        // AP - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_AP_OPT_DTL = "AP0500";
        // AP - VENDORS
        public const string ACCPAC_VIEW_AP_VENDOR = "AP0015";
        /// <summary>
        /// A master record with optional fields gets a second constant ending in _OPT. Vendors use
        /// AP0015 for the record and AP0407 for its optional fields, so the suffix, not the number,
        /// links the two.
        /// </summary>
        public const string ACCPAC_VIEW_AP_VENDOR_OPT = "AP0407";
        // AP - REMIT ADDRESSES
        public const string ACCPAC_VIEW_AP_REMIT = "AP0018";
        public const string ACCPAC_VIEW_AP_REMIT_OPT = "AP0409";
        // AP - INVOICES
        public const string ACCPAC_VIEW_AP_INV_BTCH = "AP0020";
        /// <summary>
        /// An invoice spans batch, header, detail and payment views, AP0020 to AP0023. Header and
        /// detail optional fields are kept apart in AP0402 and AP0401, with the detail taking the
        /// lower number.
        /// </summary>
        public const string ACCPAC_VIEW_AP_INV_HDR = "AP0021";
        public const string ACCPAC_VIEW_AP_INV_DTL = "AP0022";
        public const string ACCPAC_VIEW_AP_INV_PAY = "AP0023";
        public const string ACCPAC_VIEW_AP_INV_DTL_OPT = "AP0401";
        public const string ACCPAC_VIEW_AP_INV_HDR_OPT = "AP0402";
        public const string ACCCPAC_VIEW_AP_INV_POST = "AP0039";
        // AP - RECURRING CHARGES
        public const string ACCPAC_VIEW_AP_REC_CHG_HDR = "AP0064";
        /// <summary>
        /// Recurring charges keep the same split: header options at AP0405 and detail options at
        /// AP0404.
        /// </summary>
        public const string ACCPAC_VIEW_AP_REC_CHG_DTL = "AP0065";
        public const string ACCPAC_VIEW_AP_REC_CHG_HDR_OPT = "AP0405";
        public const string ACCPAC_VIEW_AP_REC_CHG_DTL_OPT = "AP0404";
        // AP - PAYMENTS
        public const string ACCPAC_VIEW_AP_PAY_BTCH = "AP0030";
        /// <summary>
        /// A payment batch breaks down into header, miscellaneous payment, detail and adjustment
        /// views, AP0030 to AP0034 in that order. AP0048 and AP0170 sit outside that run.
        /// </summary>
        public const string ACCPAC_VIEW_AP_PAY_HDR = "AP0031";
        public const string ACCPAC_VIEW_AP_PAY_MISC_PAY = "AP0032";
        public const string ACCPAC_VIEW_AP_PAY_DTL = "AP0033";
        public const string ACCPAC_VIEW_AP_PAY_ADJ = "AP0034";
        public const string ACCPAC_VIEW_AP_POOP = "AP0048";
        public const string ACCPAC_VIEW_AP_ADV_CRD = "AP0170";
        public const string ACCPAC_VIEW_AP_PAY_HDR_OPT = "AP0406";
        /// <summary>
        /// These two short codes are batch types, not views: PY for payments and AD for
        /// adjustments. AD is also the AR adjustment batch type further down, so the same two
        /// letters serve both ledgers.
        /// </summary>
        public const string ACCPAC_FLD_PAYMENT_BATCH_TYPE = "PY";
        public const string ACCPAC_FLD_AP_ADJ_BATCH_TYPE = "AD";
        /// <summary>
        /// Payment posting has its own view, AP0040, separate from the invoice posting view AP0039
        /// above.
        /// </summary>
        public const string ACCPAC_VIEW_AP_PAY_POST = "AP0040";
        //AP - COMMENTS
        public const string ACCCPAC_VIEW_AP_COMMENT = "AP0014";
        // AP - CONTROL ACCOUNT PAYMENTS
        public const string ACCCPAC_VIEW_AP_CTRL_PAY = "AP0057";

        // AR - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_AR_OPT_RCPT_OPT = "AR0003";
        public const string ACCPAC_VIEW_AR_OPT_DTL = "AR0500";
        // AR - GLOBAL CUSTOMER SETTINGS
        public const string ACCPAC_VIEW_AR_PRINT_FLAG = "AR0076";
        // AR - CUSTOMERS & CUSTOMER SHIP TO LOCATIONS
        public const string ACCPAC_VIEW_AR_CUST_SHIP = "AR0023";
        /// <summary>
        /// Ship-to locations (AR0023) sit one below customers (AR0024), but their optional-field
        /// views are AR0412 and AR0400, so the order flips between the records and their options.
        /// </summary>
        public const string ACCPAC_VIEW_AR_CUSTOMERS = "AR0024";
        public const string ACCPAC_VIEW_AR_CUSTOMERS_OPT = "AR0400";
        public const string ACCPAC_VIEW_AR_CUST_SHIP_OPT = "AR0412";
        //AR - COMMENTS
        public const string ACCCPAC_VIEW_AR_COMMENT = "AR0021";
        // AR - NATIONAL ACCOUNTS
        public const string ACCPAC_VIEW_AR_NAT_ACCT = "AR0028";
        public const string ACCPAC_VIEW_AR_NAT_ACCT_OPT = "AR0411";
        // AR - INVOICES
        public const string ACCPAC_VIEW_AR_INV_BATCH = "AR0031";
        /// <summary>
        /// AR invoices mirror the AP layout: batch, header, detail and payment views run AR0031 to
        /// AR0034. Header options are at AR0402 and detail options at AR0401, the same 0401/0402
        /// split AP uses.
        /// </summary>
        public const string ACCPAC_VIEW_AR_INV_HDR = "AR0032";
        public const string ACCPAC_VIEW_AR_INV_DTL = "AR0033";
        public const string ACCPAC_VIEW_AR_INV_PAY = "AR0034";
        public const string ACCPAC_VIEW_AR_INV_HDR_OPT = "AR0402";
        public const string ACCPAC_VIEW_AR_INV_DTL_OPT = "AR0401";
        /// <summary>
        /// The AR invoice posting view AR0048 is not next to the invoice views; AP uses AP0039 for
        /// the matching role.
        /// </summary>
        public const string ACCPAC_VIEW_AR_INV_POST = "AR0048";
        // AR - RECURRING CHARGES
        public const string ACCPAC_VIEW_AR_REC_CHG_HDR = "AR0046";
        public const string ACCPAC_VIEW_AR_REC_CHG_DTL = "AR0047";
        public const string ACCPAC_VIEW_AR_REC_CHG_HDR_OPT = "AR0405";
        public const string ACCPAC_VIEW_AR_REC_CHG_DTL_OPT = "AR0404";
        // AR - RECEIPTS
        public const string ACCPAC_VIEW_AR_RCP_BATCH = "AR0041";
        /// <summary>
        /// Receipts follow the AP payment layout: batch, header, miscellaneous, detail and
        /// adjustment views run AR0041 to AR0045.
        /// </summary>
        public const string ACCPAC_VIEW_AR_RCP_HDR = "AR0042";
        public const string ACCPAC_VIEW_AR_RCP_MISC_PAY = "AR0043";
        public const string ACCPAC_VIEW_AR_RCP_DTL = "AR0044";
        public const string ACCPAC_VIEW_AR_RCP_ADJ = "AR0045";
        public const string ACCPAC_VIEW_AR_POOP = "AR0061";
        public const string ACCPAC_VIEW_AR_ADV_CRD = "AR0170";
        public const string ACCPAC_VIEW_AR_RCP_HDR_OPT = "AR0406";
        /// <summary>
        /// Receipt batches use the code CA, where AP payments use PY. The four filter strings
        /// further down insert this constant into their text, so a change here flows into all of
        /// them.
        /// </summary>
        public const string ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE = "CA";
        public const string ACCPAC_FLD_AR_ADJ_BATCH_TYPE = "AD";
        public const string ACCPAC_VIEW_AR_RCP_POST = "AR0049";
        // AR - REFUNDS
        public const string ACCPAC_VIEW_AR_RFD_BATCH = "AR0140";
        /// <summary>
        /// Refunds run AR0140 to AR0143 for batch, header, detail and options, then skip to AR0145
        /// for the job detail view.
        /// </summary>
        public const string ACCPAC_VIEW_AR_RFD_HDR = "AR0141";
        public const string ACCPAC_VIEW_AR_RFD_DTL = "AR0142";
        public const string ACCPAC_VIEW_AR_RFD_OPT = "AR0143";
        public const string ACCPAC_VIEW_AR_RFD_DTL_JOB = "AR0145";

        //AR - INVENTORY
        public const string ACCPAC_VIEW_AR_ITEM = "AR0010";
        /// <summary>
        /// The price view AR0009 and the tax view AR0011 sit on either side of the item view
        /// AR0010.
        /// </summary>
        public const string ACCPAC_VIEW_AR_ITEM_PRICE = "AR0009";
        public const string ACCPAC_VIEW_AR_ITEM_TAX = "AR0011";

        //AR - TERMS
        public const string ACCPAC_VIEW_AR_TERM = "AR0016";
        //AR - ACCOUNT CODES
        public const string ACCPAC_VIEW_AR_ACCT = "AR0013";
        //AR - JOBS
        //Missing from the SDK!

        // GL - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_GL_ACCT_OPT = "GL0401";
        public const string ACCPAC_VIEW_GL_OPT_DTL = "GL0500";
        // GL - ACCOUNT CODES & ALLOCATIONS
        public const string ACCPAC_VIEW_GL_ACCOUNT = "GL0001";
        /// <summary>
        /// The account family is spread over numbers far apart, from GL0001 for the account to
        /// GL0107, so none of these ids can be worked out from another.
        /// </summary>
        public const string ACCPAC_VIEW_GL_ACCOUNT_ALLOC = "GL0004";
        public const string ACCPAC_VIEW_GL_ACCOUNT_CURR = "GL0012";
        public const string ACCPAC_VIEW_GL_ACCOUNT_SUB = "GL0107";
        public const string ACCPAC_VIEW_GL_ACCOUNT_OPT = "GL0400";
        public const string ACCPAC_VIEW_GL_ACCOUNT_TRAN_OPT = "GL0401";
        public const string ACCPAC_VIEW_GL_ACCOUNT_ROLLUP = "GL0057";
        public const string ACCPAC_VIEW_GL_ACCOUNT_ROLLUP_PVW = "GL0063";
        // GL - MANUAL JOURNAL
        public const string ACCPAC_VIEW_GL_BATCH = "GL0008";
        /// <summary>
        /// Here the entry view GL0006 is numbered below its batch GL0008, and the detail GL0010
        /// comes after both. The batch, header, detail order of AP and AR does not carry over to
        /// these numbers.
        /// </summary>
        public const string ACCPAC_VIEW_GL_ENTRY = "GL0006";
        public const string ACCPAC_VIEW_GL_DETAIL = "GL0010";
        public const string ACCPAC_VIEW_GL_DETAIL_OPT = "GL0402";
        public const string ACCPAC_VIEW_GL_BATCH_POST = "GL0030";
        // GL - JOBS
        //Missing from the SDK!
        public const string ACCPAC_VIEW_GL_FISC_SET = "GL0003";

        // IC - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_IC_OPT_DTL = "IC0377";
        // IC - LOCATIONS
        public const string ACCPAC_VIEW_IC_LOC = "IC0370";
        public const string ACCPAC_VIEW_IC_DAYEND = "IC0275";
        // IC - LOT NUMBERS
        public const string ACCPAC_VIEW_IC_LOT_NUMBERS = "IC0810";
        // IC - INVENTORY ITEMS
        public const string ACCPAC_VIEW_IC_ITEM = "IC0310";
        public const string ACCPAC_VIEW_IC_ITEM_UOM = "IC0750";
        public const string ACCPAC_VIEW_IC_ITEM_TAX = "IC0330";
        public const string ACCPAC_VIEW_IC_ITEM_OPT = "IC0313";
        public const string ACCPAC_VIEW_IC_ITEM_VEN_NUM = "IC0340";
        public const string ACCPAC_VIEW_IC_ITEM_CUST_NUM = "IC0319";
        public const string ACCPAC_VIEW_IC_MAN_NUM = "IC0305";
        public const string ACCPAC_VIEW_IC_LOC_DTL = "IC0290";
        // IC - PRICE LIST
        public const string ACCPAC_VIEW_IC_PRC_LST = "IC0390";
        public const string ACCPAC_VIEW_IC_UOM = "IC0746";
        public const string ACCPAC_VIEW_IC_PRC = "IC0480";
        public const string ACCPAC_VIEW_IC_PRC_TAX = "IC0490";
        public const string ACCPAC_VIEW_IC_PRC_CHK = "IC0481";
        public const string ACCPAC_VIEW_IC_PRC_DET = "IC0482";
        public const string ACCPAC_VIEW_IC_CTRCT_PRC = "IC0274";
        // IC - INVENTORY ADJUSTMENTS
        public const string ACCPAC_VIEW_IC_ADJ_HDR = "IC0120";
        /// <summary>
        /// An adjustment has a header, a detail, options for each, and serial and lot views for the
        /// detail. The detail-level ids IC0110, IC0115, IC0117 and IC0113 all sit below the header
        /// ids IC0120 and IC0125.
        /// </summary>
        public const string ACCPAC_VIEW_IC_ADJ_DTL = "IC0110";
        public const string ACCPAC_VIEW_IC_ADJ_HDR_OPT = "IC0125";
        public const string ACCPAC_VIEW_IC_ADJ_DTL_OPT = "IC0115";
        public const string ACCPAC_VIEW_IC_ADJ_DTL_SER_NO = "IC0117";
        public const string ACCPAC_VIEW_IC_ADJ_DTL_LOT_NO = "IC0113";
        // IC - TRANSFORMATIONS
        public const string ACCPAC_VIEW_IC_BOM_HDR = "IC0200";
        public const string ACCPAC_VIEW_IC_BOM_DTL = "IC0190";
        /// <summary>
        /// Two tokens joined by a hyphen inside brackets; with %1 = A and %2 = B the message reads
        /// "BOM [A-B] already exists and will not be processed."
        /// </summary>
        public const string ACCPAC_VIEW_IC_BOM_NOT_INSERT_MSG = "BOM [%1-%2] already exists and will not be processed.";
        // IC - KITS
        public const string ACCPAC_VIEW_IC_KIT_HDR = "IC0356";
        public const string ACCPAC_VIEW_IC_KIT_DTL = "IC0355";
        public const string ACCPAC_VIEW_IC_KIT_NOT_INSERT_MSG = "BOM [%1-%2] already exists and will not be processed.";
        // IC - ASSEMBLIES
        public const string ACCPAC_VIEW_IC_ASS_HDR = "IC0160";
        public const string ACCPAC_VIEW_IC_ASS_OPT = "IC0165";
        public const string ACCPAC_VIEW_IC_ASS_SER_NO = "IC0167";
        public const string ACCPAC_VIEW_IC_ASS_LOT_NO = "IC0162";
        // IC - INTERNAL USAGE JOURNAL
        public const string ACCPAC_VIEW_IC_INT_USG_HDR = "IC0288";
        /// <summary>
        /// In this journal the serial view IC0284 and the lot view IC0282 sit below the detail
        /// IC0286, whereas adjustments number them above their detail.
        /// </summary>
        public const string ACCPAC_VIEW_IC_INT_USG_DTL = "IC0286";
        public const string ACCPAC_VIEW_IC_INT_USG_SER_NO = "IC0284";
        public const string ACCPAC_VIEW_IC_INT_USG_HDR_OPT = "IC0289";
        public const string ACCPAC_VIEW_IC_INT_USG_DTL_OPT = "IC0287";
        public const string ACCPAC_VIEW_IC_INT_USG_LOT_NO = "IC0282";
        // IC - STOCK COUNT
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_GEN = "IC0760";
        /// <summary>
        /// The worksheet generator IC0760 is separate from the worksheet views from IC0770 onward,
        /// and the worksheet header IC0790 is numbered above its detail IC0780.
        /// </summary>
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET = "IC0770";
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_OPT = "IC0775";
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR = "IC0790";
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_OPT = "IC0795";
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_DTL = "IC0780";
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_SER_NO = "IC0797";
        public const string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_LOT_NO = "IC0793";
        /// <summary>
        /// The stock count group ends with two field names, SWOVERWRTEX and LOTSERUSEADJ; they are
        /// fields, not views, even though they sit among view ids.
        /// </summary>
        public const string ACCPAC_FLD_IC_STK_CNT_OVERWRT_EXIST_WKSHT_FLD = "SWOVERWRTEX";
        public const string ACCPAC_FLD_IC_STK_CNT_SER_LOT_ITEMS_USE_ADJUSTMENTS_FLD = "LOTSERUSEADJ";
        // IC - INVENTORY TRANSFERS
        public const string ACCPAC_VIEW_IC_TFR_HDR = "IC0740";
        /// <summary>
        /// Transfers put the header at IC0740, one below its options IC0741, with the detail-level
        /// views from IC0730 to IC0738.
        /// </summary>
        public const string ACCPAC_VIEW_IC_TFR_DTL = "IC0730";
        public const string ACCPAC_VIEW_IC_TFR_HDR_OPT = "IC0741";
        public const string ACCPAC_VIEW_IC_TFR_DTL_OPT = "IC0735";
        public const string ACCPAC_VIEW_IC_TFR_DTL_SER_NO = "IC0738";
        public const string ACCPAC_VIEW_IC_TFR_DTL_LOT_NO = "IC0733";
        // IC - RECEIPTS
        public const string ACCPAC_VIEW_IC_RCP_HDR = "IC0590";
        /// <summary>
        /// Receipts put header options at IC0595 and detail options at IC0585, ten apart, matching
        /// the ten-step gap between the header IC0590 and the detail IC0580.
        /// </summary>
        public const string ACCPAC_VIEW_IC_RCP_DTL = "IC0580";
        public const string ACCPAC_VIEW_IC_RCP_HDR_OPT = "IC0595";
        public const string ACCPAC_VIEW_IC_RCP_DTL_OPT = "IC0585";
        public const string ACCPAC_VIEW_IC_RCP_DTL_SER_NO = "IC0587";
        public const string ACCPAC_VIEW_IC_RCP_DTL_LOT_NO = "IC0582";
        // IC - SHIPMENTS
        public const string ACCPAC_VIEW_IC_SHI_HDR = "IC0640";
        /// <summary>
        /// Shipments keep the same ten-step gap: header IC0640 with options IC0645, detail IC0630
        /// with options IC0635.
        /// </summary>
        public const string ACCPAC_VIEW_IC_SHI_DTL = "IC0630";
        public const string ACCPAC_VIEW_IC_SHI_HDR_OPT = "IC0645";
        public const string ACCPAC_VIEW_IC_SHI_DTL_OPT = "IC0635";
        public const string ACCPAC_VIEW_IC_SHI_DTL_SER_NO = "IC0636";
        public const string ACCPAC_VIEW_IC_SHI_DTL_LOT_NO = "IC0632";
        // IC - SERIAL NUMBERS & LOTS RECON
        public const string ACCPAC_VIEW_IC_SERLOT_RECON_HDR = "IC0825";
        public const string ACCPAC_VIEW_IC_SERLOT_RECON_SER_NO = "IC0828";
        public const string ACCPAC_VIEW_IC_SERLOT_RECON_LOT_NO = "IC0827";

        // OE - GLOBAL CUSTOMER SETTINGS
        public const string ACCPAC_VIEW_OE_PRINT_FLAG = "OE0270";
        //OE - PRICE VIEW
        public const string ACCPAC_VIEW_OE_PRICE_VIEW = "OE0630";
        // OE - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_OE_OPT_DTL = "OE0470";
        // OE - ORDERS
        public const string ACCPAC_VIEW_OE_ORDER = "OE0520";
        /// <summary>
        /// Orders are OE0520 with detail OE0500, followed by the comments, from-quote, options,
        /// bill-of-material, kit and kit-serial views. The order lot and serial views are declared
        /// further down, after the prepayment constants.
        /// </summary>
        public const string ACCPAC_VIEW_OE_ORD_DTL = "OE0500";
        public const string ACCPAC_VIEW_OE_ORD_PAYSCHED = "OE0740";
        public const string ACCPAC_VIEW_OE_ORD_DTL_COMMENTS = "OE0180";
        public const string ACCPAC_VIEW_OE_ORD_FROM_QUOTE = "OE0526";
        public const string ACCPAC_VIEW_OE_ORD_OPT = "OE0522";
        public const string ACCPAC_VIEW_OE_ORD_DTL_OPT = "OE0501";
        public const string ACCPAC_VIEW_OE_ORD_DTL_BOM = "OE0503";
        public const string ACCPAC_VIEW_OE_ORD_DTL_KIT = "OE0502";
        public const string ACCPAC_VIEW_OE_ORD_DTL_KIT_SERNO = "OE0504";
        // OE - SHIPMENTS
        // Not Used
        // OE - PREPAYMENTS (STUB GENERATION)
        public const string ACCPAC_VIEW_OE_ORD_PREPAY = "OE0530";
        public const string ACCPAC_VIEW_OE_ORD_GEN_STUB = "OE0999";

        /// <summary>
        /// These three belong with the order detail views above even though they come after the
        /// prepayment group; the kit lot, lot and serial ids run OE0506 to OE0508.
        /// </summary>
        public const string ACCPAC_VIEW_OE_ORD_DTL_KIT_LOTNO = "OE0506";
        public const string ACCPAC_VIEW_OE_ORD_DTL_LOT_NO = "OE0507";
        public const string ACCPAC_VIEW_OE_ORD_DTL_SERNO = "OE0508";

        /// <summary>
        /// Shipments repeat the order layout at other numbers: OE0692 with detail OE0691, then
        /// comments, from-order, options, bill of material and kits. As with orders, the lot and
        /// serial ids follow after the shipment prepayment view.
        /// </summary>
        public const string ACCPAC_VIEW_OE_SHIPMENT = "OE0692";
        public const string ACCPAC_VIEW_OE_SHI_DTL = "OE0691";
        public const string ACCPAC_VIEW_OE_SHI_PAYSCHED = "OE0745";
        public const string ACCPAC_VIEW_OE_SHI_DTL_COMMENTS = "OE0190";
        public const string ACCPAC_VIEW_OE_SHI_FROM_ORDER = "OE0694";
        public const string ACCPAC_VIEW_OE_SHI_OPT = "OE0704";
        public const string ACCPAC_VIEW_OE_SHI_DTL_OPT = "OE0702";
        public const string ACCPAC_VIEW_OE_SHI_DTL_BOM = "OE0705";
        public const string ACCPAC_VIEW_OE_SHI_DTL_KIT = "OE0703";
        public const string ACCPAC_VIEW_OE_SHI_DTL_KIT_SERNO = "OE0706";
        // OE - SHIPMENT INVOICING
        public const string ACCPAC_VIEW_OE_SHI_PREPAY = "OE0710";

        /// <summary>
        /// Kit lot, lot and serial views for shipment detail, OE0707 to OE0709, completing the
        /// shipment family.
        /// </summary>
        public const string ACCPAC_VIEW_OE_SHI_DTL_KIT_LOTNO = "OE0707";
        public const string ACCPAC_VIEW_OE_SHI_DTL_LOT_NO = "OE0708";
        public const string ACCPAC_VIEW_OE_SHI_DTL_SERNO = "OE0709";

        // OE - INVOICES
        public const string ACCPAC_VIEW_OE_INVOICE = "OE0420";
        /// <summary>
        /// Invoices take the same shape: OE0420 for the invoice and OE0400 for its detail. The
        /// detail sub-views OE0401 to OE0407 are declared on either side of the prepayment view
        /// OE0278.
        /// </summary>
        public const string ACCPAC_VIEW_OE_INV_DTL = "OE0400";
        public const string ACCPAC_VIEW_OE_INV_PAYSCHED = "OE0720";
        public const string ACCPAC_VIEW_OE_INV_DTL_COMMENTS = "OE0160";
        public const string ACCPAC_VIEW_OE_INV_FROM_SHIP = "OE0427";
        public const string ACCPAC_VIEW_OE_INV_OPT = "OE0422";
        public const string ACCPAC_VIEW_OE_INV_DTL_OPT = "OE0401";
        public const string ACCPAC_VIEW_OE_INV_DTL_BOM = "OE0403";
        public const string ACCPAC_VIEW_OE_INV_DTL_KIT = "OE0402";
        public const string ACCPAC_VIEW_OE_INV_DTL_KIT_SERNO = "OE0404";

        public const string ACCPAC_VIEW_OE_INV_PREPAY = "OE0278";

        public const string ACCPAC_VIEW_OE_INV_DTL_KIT_LOTNO = "OE0405";
        public const string ACCPAC_VIEW_OE_INV_DTL_LOT_NO = "OE0406";
        public const string ACCPAC_VIEW_OE_INV_DTL_SERNO = "OE0407";

        // OE - CREDITS
        public const string ACCPAC_VIEW_OE_CREDIT = "OE0240";
        /// <summary>
        /// Credits declare the serial view OE0227 in the middle of the kit views, and the group
        /// holds no payment-schedule or prepayment constant.
        /// </summary>
        public const string ACCPAC_VIEW_OE_CRD_DTL = "OE0220";
        public const string ACCPAC_VIEW_OE_CRD_DTL_COMMENTS = "OE0140";
        public const string ACCPAC_VIEW_OE_CRD_OPT = "OE0242";
        public const string ACCPAC_VIEW_OE_CRD_DTL_OPT = "OE0221";
        public const string ACCPAC_VIEW_OE_CRD_DTL_BOM = "OE0223";
        public const string ACCPAC_VIEW_OE_CRD_DTL_SERNO = "OE0227";
        public const string ACCPAC_VIEW_OE_CRD_DTL_KIT = "OE0222";
        public const string ACCPAC_VIEW_OE_CRD_DTL_KIT_SERNO = "OE0224";
        public const string ACCPAC_VIEW_OE_CRD_DTL_KIT_LOTNO = "OE0225";
        public const string ACCPAC_VIEW_OE_CRD_DTL_LOT_NO = "OE0226";

        // Prepayment fields.
        public const string ACCPAC_FLD_OE_AR_APPEND_TO_BATCH_FLD = "ARBTCHAPPEND"; //hidden: "APPENDTOAR"
        /// <summary>
        /// Field names set on the OE side that carry AR batch settings, one for appending to a
        /// batch and one for the batch description.
        /// </summary>
        public const string ACCPAC_FLD_OE_AR_PREPAYMENT_BATCH_DESC = "ARBTCHDESC"; //hidden: "APPCDESC"
        /// <summary>
        /// If this default text fills the %2 slot of a by-description filter below, the clause
        /// becomes BATCHDESC="O/E Prepayment". The value sits between double quotes there, so a
        /// description that itself holds a double quote ends the quoted text at that point.
        /// </summary>
        public const string ACCPAC_MSG_OE_AR_PREPAYMENT_BATCH_DEF_DESC = "O/E Prepayment";
        // Processed in OE but belongs to AR. AR view doesn't exist.
        public const string ACCPAC_FLD_OE_AR_CREATE_PP = "SWPREPAY";
        /// <summary>
        /// %1 names the prepayment and %2, %3 the bank and currency; bank B1 with currency USD
        /// shows as "[B1-USD]". The four filters that follow are joined at compile time around the
        /// CA receipt type, so the per-day by-description form reads CODEPYMTYP="CA" AND
        /// BATCHSTAT=1 AND DATEBTCH=%1 AND BATCHDESC="%2". The undated forms drop the DATEBTCH
        /// clause but keep the token %2, so their value still goes into the second slot.
        /// </summary>
        public const string ACCPAC_FLD_OE_AR_CREATE_PP_INVALID_BANK_CUR_MSG = "Error whilst processing the %1 Prepayment. Bank / Currency [%2-%3] does not exist.";
        //OE references AR fields
        public const string ACCPAC_AR_RCP_BATCH_PER_DAY_BY_DESC = "CODEPYMTYP=\"" + ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE + "\"" +
            " AND BATCHSTAT=1" +
            " AND DATEBTCH=%1" +
            " AND BATCHDESC=\"%2\"";
        //AR_RCP_BATCH_FLD_PAYMET_TYPE, ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE
        //AR_RCP_BATCH_FLD_BATCH_STATUS
        //AR_RCP_BATCH_FLD_DATE_BATCH
        //ACCPAC_FLD_OE_AR_PREPAYMENT_BATCH_DESC
        public const string ACCPAC_AR_RCP_BATCH_BY_DESC = "CODEPYMTYP=\"" + ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE + "\"" +
            " AND BATCHSTAT=1" +
            " AND BATCHDESC=\"%2\"";
        //AR_RCP_BATCH_FLD_PAYMET_TYPE, ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE
        //AR_RCP_BATCH_FLD_BATCH_STATUS
        //ACCPAC_FLD_OE_AR_PREPAYMENT_BATCH_DESC
        public const string ACCPAC_AR_RCP_BATCH_PER_DAY_BY_BANK = "CODEPYMTYP=\"" + ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE + "\"" +
            " AND BATCHSTAT=1" +
            " AND DATEBTCH=%1" +
            " AND IDBANK=\"%2\"";
        //AR_RCP_BATCH_FLD_PAYMET_TYPE, ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE
        //AR_RCP_BATCH_FLD_BATCH_STATUS
        //AR_RCP_BATCH_FLD_DATE_BATCH
        //AR_RCP_BATCH_FLD_BANK_CODE
        public const string ACCPAC_AR_RCP_BATCH_BY_BANK = "CODEPYMTYP=\"" + ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE + "\"" +
            " AND BATCHSTAT=1" +
            " AND IDBANK=\"%2\"";
        //AR_RCP_BATCH_FLD_PAYMET_TYPE, ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE
        //AR_RCP_BATCH_FLD_BATCH_STATUS
        //AR_RCP_BATCH_FLD_BANK_CODE

        // PO - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_PO_OPT_DTL = "PO0580";
        // PO - GLOBAL CUSTOMER SETTINGS
        public const string ACCPAC_VIEW_PO_PRINT_FLAG = "PO0640";
        // PO - ORDERS
        public const string ACCPAC_VIEW_PO_ORD_HEADER = "PO0620";
        /// <summary>
        /// Purchase orders sit at PO0620 with detail PO0630, and the header and detail options at
        /// PO0623 and PO0633, each three above its record.
        /// </summary>
        public const string ACCPAC_VIEW_PO_ORD_DETAIL = "PO0630";
        public const string ACCPAC_VIEW_PO_ORD_COMMENTS = "PO0610";
        public const string ACCPAC_VIEW_PO_ORD_REQUISITIONS = "PO0632";
        public const string ACCPAC_VIEW_PO_ORD_FUNCTIONS = "PO0619";
        public const string ACCPAC_VIEW_PO_ORD_HEADER_OPT = "PO0623";
        public const string ACCPAC_VIEW_PO_ORD_DETAIL_OPT = "PO0633";
        // PO - RECEIPTS
        public const string ACCPAC_VIEW_PO_RCP = "PO0700";
        /// <summary>
        /// Receipt views spread from PO0695 to PO0721, with lots and serials far off at PO0789 and
        /// PO0780; the lot id is the higher of the two.
        /// </summary>
        public const string ACCPAC_VIEW_PO_RCP_DTL = "PO0710";
        public const string ACCPAC_VIEW_PO_RCP_DTL_COMMENTS = "PO0695";
        public const string ACCPAC_VIEW_PO_RCP_VENDORS = "PO0718";
        public const string ACCPAC_VIEW_PO_RCP_ADD_COSTS = "PO0714";
        public const string ACCPAC_VIEW_PO_RCP_FUNCTIONS = "PO0699";
        public const string ACCPAC_VIEW_PO_RCP_PCH_ORDS = "PO0705";
        public const string ACCPAC_VIEW_PO_RCP_OPT_FLD = "PO0703";
        public const string ACCPAC_VIEW_PO_RCP_COST_DIST = "PO0696";
        public const string ACCPAC_VIEW_PO_RCP_DTL_OPT_FLD = "PO0717";
        public const string ACCPAC_VIEW_PO_RCP_VENDOR_OPT_FLD = "PO0721";
        public const string ACCPAC_VIEW_PO_RCP_ADD_COST_OPT_FLD = "PO0719";
        public const string ACCPAC_VIEW_PO_RCP_POST_COST_DIST = "PO0697";
        public const string ACCPAC_VIEW_PO_RCP_DIST_PRORATE = "PO0704";
        public const string ACCPAC_VIEW_PO_RCP_DTL_LOTS = "PO0789";
        public const string ACCPAC_VIEW_PO_RCP_DTL_SERIALS = "PO0780";
        // PO - INVOICES
        public const string ACCPAC_VIEW_PO_INV = "PO0420";
        /// <summary>
        /// Invoice ids group around PO0420 and PO0430, with lots at PO0819 and serials at PO0810,
        /// again lot above serial.
        /// </summary>
        public const string ACCPAC_VIEW_PO_INV_DTL = "PO0430";
        public const string ACCPAC_VIEW_PO_INV_DTL_COMMENTS = "PO0416";
        public const string ACCPAC_VIEW_PO_INV_ADD_COSTS = "PO0440";
        public const string ACCPAC_VIEW_PO_INV_PAY_SCHED = "PO0436";
        public const string ACCPAC_VIEW_PO_INV_FUNCTIONS = "PO0419";
        public const string ACCPAC_VIEW_PO_INV_RCPS = "PO0438";
        public const string ACCPAC_VIEW_PO_INV_ADD_COST_SUPER = "PO0444";
        public const string ACCPAC_VIEW_PO_INV_OPT_FLD = "PO0423";
        public const string ACCPAC_VIEW_PO_INV_DTL_OPT_FLD = "PO0433";
        public const string ACCPAC_VIEW_PO_INV_ADD_COST_OPT_FLD = "PO0443";
        public const string ACCPAC_VIEW_PO_INV_POST_COST_DIST = "PO0417";
        public const string ACCPAC_VIEW_PO_INV_COST_DIST = "PO0415";
        public const string ACCPAC_VIEW_PO_INV_DIST_PRORATE = "PO0424";
        public const string ACCPAC_VIEW_PO_INV_DTL_LOTS = "PO0819";
        public const string ACCPAC_VIEW_PO_INV_DTL_SERIALS = "PO0810";
        // PO - CREDIT NOTES
        public const string ACCPAC_VIEW_PO_CRD = "PO0311";
        /// <summary>
        /// Credit notes run from PO0309 to PO0327, with lots at PO0829 and serials at PO0820.
        /// </summary>
        public const string ACCPAC_VIEW_PO_CRD_DTL = "PO0315";
        public const string ACCPAC_VIEW_PO_CRD_DTL_COMMENTS = "PO0309";
        public const string ACCPAC_VIEW_PO_CRD_ADD_COSTS = "PO0320";
        public const string ACCPAC_VIEW_PO_CRD_FUNCTIONS = "PO0310";
        public const string ACCPAC_VIEW_PO_CRD_RCPS = "PO0438";
        public const string ACCPAC_VIEW_PO_CRD_ADD_COST_SUPER = "PO0325";
        public const string ACCPAC_VIEW_PO_CRD_OPT_FLD = "PO0314";
        public const string ACCPAC_VIEW_PO_CRD_DTL_OPT_FLD = "PO0318";
        public const string ACCPAC_VIEW_PO_CRD_ADD_COST_OPT_FLD = "PO0323";
        public const string ACCPAC_VIEW_PO_CRD_POST_COST_DIST = "PO0327";
        public const string ACCPAC_VIEW_PO_CRD_COST_DIST = "PO0326";
        public const string ACCPAC_VIEW_PO_CRD_DIST_PRORATE = "PO0319";
        public const string ACCPAC_VIEW_PO_CRD_DTL_LOTS = "PO0829";
        public const string ACCPAC_VIEW_PO_CRD_DTL_SERIALS = "PO0820";
        /// <summary>
        /// A field name, not a view: LINESEQ, named as the matching field for credit-note detail
        /// lines.
        /// </summary>
        public const string ACCPAC_FLD_PO_CRD_DTL_MATCHING_FLD = "LINESEQ";
        // PO - RETURNS
        public const string ACCPAC_VIEW_PO_RTN_HEADER = "PO0731";
        /// <summary>
        /// Returns use PO0729 to PO0739 for the document views and PO0799 and PO0790 for lots and
        /// serials, keeping the lot-above-serial order of the other PO documents.
        /// </summary>
        public const string ACCPAC_VIEW_PO_RTN_DETAIL = "PO0735";
        public const string ACCPAC_VIEW_PO_RTN_COMMENTS = "PO0729";
        public const string ACCPAC_VIEW_PO_RTN_FUNCTIONS = "PO0730";
        public const string ACCPAC_VIEW_PO_RTN_HEADER_OPT = "PO0738";
        public const string ACCPAC_VIEW_PO_RTN_DETAIL_OPT = "PO0739";
        public const string ACCPAC_VIEW_PO_RTN_DTL_LOTS = "PO0799";
        public const string ACCPAC_VIEW_PO_RTN_DTL_SER = "PO0790";
        // PO - VENDOR COSTING
        public const string ACCPAC_VIEW_PO_VEN_CST = "PO0181";
        public const string ACCPAC_VIEW_PO_VEN_CST_BASE = "PO0191";
        public const string ACCPAC_VIEW_PO_VEN_CST_SALE = "PO0192";
        public const string ACCPAC_VIEW_PO_VEN_CST_TAX = "PO0183";

        // PM - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_PM_OPT_DTL = "PM0500";
        // PM - CHARGES
        public const string ACCPAC_VIEW_PM_CHARGE_HDR = "PM0054";
        /// <summary>
        /// Project charges put header options PM0524 above detail options PM0523, the reverse of
        /// the header PM0054 and detail PM0055 order.
        /// </summary>
        public const string ACCPAC_VIEW_PM_CHARGE_DTL = "PM0055";
        public const string ACCPAC_VIEW_PM_CHARGE_HDR_OPT = "PM0524";
        public const string ACCPAC_VIEW_PM_CHARGE_DTL_OPT = "PM0523";
        // PM - COST ADJUSTMENT
        public const string ACCPAC_VIEW_PM_COST_HDR = "PM0420";
        /// <summary>
        /// Here the numbers interleave: header PM0420, header options PM0421, detail PM0422, detail
        /// options PM0423.
        /// </summary>
        public const string ACCPAC_VIEW_PM_COST_DTL = "PM0422";
        public const string ACCPAC_VIEW_PM_COST_HDR_OPT = "PM0421";
        public const string ACCPAC_VIEW_PM_COST_DTL_OPT = "PM0423";
        // PM - MATERIAL USAGE
        public const string ACCPAC_VIEW_PM_MAT_USG_HDR = "PM0050";
        /// <summary>
        /// Material usage draws on three ranges: records at PM0050 and PM0051, options at PM0538
        /// and PM0537, and serial and lot views at PM0483 and PM0484.
        /// </summary>
        public const string ACCPAC_VIEW_PM_MAT_USG_DTL = "PM0051";
        public const string ACCPAC_VIEW_PM_MAT_USG_HDR_OPT = "PM0538";
        public const string ACCPAC_VIEW_PM_MAT_USG_SER = "PM0483";
        public const string ACCPAC_VIEW_PM_MAT_USG_LOT = "PM0484";
        public const string ACCPAC_VIEW_PM_MAT_USG_DTL_OPT = "PM0537";
        // PM - MATERIAL RETURN
        public const string ACCPAC_VIEW_PM_MAT_RTN_HDR = "PM0046";
        /// <summary>
        /// Against material usage, the return records are four lower (PM0046 and PM0047), the
        /// options two lower (PM0536 and PM0535) and the serial and lot views two higher (PM0485
        /// and PM0486).
        /// </summary>
        public const string ACCPAC_VIEW_PM_MAT_RTN_DTL = "PM0047";
        public const string ACCPAC_VIEW_PM_MAT_RTN_HDR_OPT = "PM0536";
        public const string ACCPAC_VIEW_PM_MAT_RTN_SER = "PM0485";
        public const string ACCPAC_VIEW_PM_MAT_RTN_LOT = "PM0486";
        public const string ACCPAC_VIEW_PM_MAT_RTN_DTL_OPT = "PM0535";
        // PM - EQUIPMENT USAGE
        public const string ACCPAC_VIEW_PM_EQU_USG_HDR = "PM0030";
        public const string ACCPAC_VIEW_PM_EQU_USG_DTL = "PM0031";
        public const string ACCPAC_VIEW_PM_EQU_USG_HDR_OPT = "PM0505";
        public const string ACCPAC_VIEW_PM_EQU_USG_DTL_OPT = "PM0506";
        // PM - CARD COSTING
        public const string ACCPAC_VIEW_PM_MAT_ALL_HDR = "PM0460";
        /// <summary>
        /// The constants under the card-costing heading are named for material allocation; header,
        /// detail and their options run PM0460 to PM0463.
        /// </summary>
        public const string ACCPAC_VIEW_PM_MAT_ALL_DTL = "PM0461";
        public const string ACCPAC_VIEW_PM_MAT_ALL_HDR_OPT = "PM0462";
        public const string ACCPAC_VIEW_PM_MAT_ALL_DTL_OPT = "PM0463";
        // PM - TIMECARDS
        public const string ACCPAC_VIEW_PM_TIMECARD_HDR = "PM0040";
        /// <summary>
        /// Timecards add expense and total detail views, PM0113 and PM0115. The group has an
        /// options constant for the expense detail, PM0539, but none for the total detail.
        /// </summary>
        public const string ACCPAC_VIEW_PM_TIMECARD_DTL = "PM0041";
        public const string ACCPAC_VIEW_PM_TIMECARD_EXP_DTL = "PM0113";
        public const string ACCPAC_VIEW_PM_TIMECARD_TOT_DTL = "PM0115";
        public const string ACCPAC_VIEW_PM_TIMECARD_HDR_OPT = "PM0532";
        public const string ACCPAC_VIEW_PM_TIMECARD_DTL_OPT = "PM0531";
        public const string ACCPAC_VIEW_PM_TIMECARD_EXP_DTL_OPT = "PM0539";
        // PM - CONTRACTS & BUDGETS
        public const string ACCPAC_VIEW_PM_CNTRCT = "PM0021";
        /// <summary>
        /// Contracts nest contract, project, category and resource, plus resource category; the
        /// first four have options at PM0850 to PM0853 in that order.
        /// </summary>
        public const string ACCPAC_VIEW_PM_CNTRCT_PROJ = "PM0022";
        public const string ACCPAC_VIEW_PM_CNTRCT_CAT = "PM0039";
        public const string ACCPAC_VIEW_PM_CNTRCT_RES = "PM0120";
        public const string ACCPAC_VIEW_PM_CNTRCT_RES_CAT = "PM0121";
        public const string ACCPAC_VIEW_PM_CNTRCT_OPT = "PM0850";
        public const string ACCPAC_VIEW_PM_CNTRCT_PROJ_OPT = "PM0851";
        public const string ACCPAC_VIEW_PM_CNTRCT_CAT_OPT = "PM0852";
        public const string ACCPAC_VIEW_PM_CNTRCT_RES_OPT = "PM0853";

        // ZI -
        public const string ACCPAC_VIEW_IC_PGMID = "IC";
        /// <summary>
        /// Bare two-letter program ids, not view ids; each equals the first two characters of its
        /// module's view ids, such as IC in IC0310. ACCPAC_COMP_COORD_APP_ID near the top is the
        /// same kind of value.
        /// </summary>
        public const string ACCPAC_VIEW_ZI_PGMID = "ZI";
        // ZI - POSTING
        public const string ACCPAC_VIEW_ZI_GL_POST = "ZI0013";
        public const string ACCPAC_VIEW_ZI_AP_POST = "ZI0022";

        // BK -
        // BK - BANKS
        public const string ACCPAC_VIEW_BK_BANK = "BK0001";
        // BK - ENTRIES
        public const string ACCPAC_VIEW_BK_ENTRY = "BK0450";
        /// <summary>
        /// Bank entries use BK0450, BK0460 and BK0465 for entry, detail and posting, while reversal
        /// sits at BK0855; bank currencies (BK0002) are declared with the common views near the
        /// top.
        /// </summary>
        public const string ACCPAC_VIEW_BK_ENTRY_DTL = "BK0460";
        public const string ACCPAC_VIEW_BK_ENTRY_POST = "BK0465";
        public const string ACCPAC_VIEW_BK_REVERSE = "BK0855";

        // CP - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_CP_OPT_DTL = "CP0121";
        // CP - TIMECARD ENTRY
        public const string ACCPAC_VIEW_CP_TIMECARD_HDR = "CP0031";
        /// <summary>
        /// The CP timecard ids match the UP timecard ids further down digit for digit and differ
        /// only in the prefix: CP0031 and UP0031, CP0127 and UP0127, and so on through CP0141 and
        /// UP0141.
        /// </summary>
        public const string ACCPAC_VIEW_CP_TIMECARD_DTL = "CP0032";
        public const string ACCPAC_VIEW_CP_TIMECARD_HDR_OPT = "CP0127";
        public const string ACCPAC_VIEW_CP_TIMECARD_DTL_OPT = "CP0128";
        public const string ACCPAC_VIEW_CP_TIMECARD_JOB_DTL = "CP0042";
        public const string ACCPAC_VIEW_CP_TIMECARD_JOB_DTL_OPT = "CP0141";
        // CP - EMPLOYEES
        public const string ACCPAC_VIEW_CP_EMPLOYEE = "CP0014";
        /// <summary>
        /// Employee and its options, CP0014 and CP0122, likewise match UP0014 and UP0122.
        /// </summary>
        public const string ACCPAC_VIEW_CP_EMPLOYEE_OPT = "CP0122";
        // CP - EMPLOYEE EARNINGS & DEDUCTIONS
        public const string ACCPAC_VIEW_CP_EMPLOYEE_EARN = "CP0008";
        /// <summary>
        /// The earnings and deductions family also has a UP twin with the same four digits for each
        /// constant, from CP0008 and UP0008 through CP0201 and UP0201.
        /// </summary>
        public const string ACCPAC_VIEW_CP_EMPLOYEE_EARN_OPT = "CP0125";
        public const string ACCPAC_VIEW_CP_EMPLOYEE_EARN_BILL = "CP0041";
        public const string ACCPAC_VIEW_CP_EMPLOYEE_TAX = "CP0010";
        public const string ACCPAC_VIEW_CP_EMPLOYEE_NOTES = "CP0053";
        public const string ACCPAC_VIEW_CP_EMPLOYEE_BANK = "CP0201";
        public const string ACCPAC_VIEW_CP_EMPLOYEE_EMP_TAX = "CP0062";
        public const string ACCPAC_VIEW_CP_EMPLOYEE_TAX_OPT = "CP0126";

        // UP - EARNINGS
        public const string ACCPAC_VIEW_UP_EARN = "UP0007";
        // UP - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_UP_OPT_DTL = "UP0121";
        // UP - TIMECARD ENTRY
        public const string ACCPAC_VIEW_UP_TIMECARD_HDR = "UP0031";
        public const string ACCPAC_VIEW_UP_TIMECARD_DTL = "UP0032";
        public const string ACCPAC_VIEW_UP_TIMECARD_HDR_OPT = "UP0127";
        public const string ACCPAC_VIEW_UP_TIMECARD_DTL_OPT = "UP0128";
        public const string ACCPAC_VIEW_UP_TIMECARD_JOB_DTL = "UP0042";
        public const string ACCPAC_VIEW_UP_TIMECARD_JOB_DTL_OPT = "UP0141";
        // UP - HISTORICAL PAYROLL
        public const string ACCPAC_VIEW_UP_HIST_HDR = "UP0048";
        /// <summary>
        /// Historical payroll has no CP counterpart in this class; its ids run from UP0048 to
        /// UP0202, with options at UP0133, UP0134 and UP0144.
        /// </summary>
        public const string ACCPAC_VIEW_UP_HIST_DTL = "UP0049";
        public const string ACCPAC_VIEW_UP_HIST_COMM = "UP0052";
        public const string ACCPAC_VIEW_UP_HIST_EFT = "UP0202";
        public const string ACCPAC_VIEW_UP_HIST_HDR_OPT = "UP0133";
        public const string ACCPAC_VIEW_UP_HIST_DTL_OPT = "UP0134";
        public const string ACCPAC_VIEW_UP_HIST_JOB_DTL = "UP0056";
        public const string ACCPAC_VIEW_UP_HIST_JOB_DTL_OPT = "UP0144";
        // UP - EMPLOYEES
        public const string ACCPAC_VIEW_UP_EMPLOYEE = "UP0014";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_OPT = "UP0122";
        // UP - EMPLOYEE EARNINGS & DEDUCTIONS
        public const string ACCPAC_VIEW_UP_EMPLOYEE_EARN = "UP0008";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_EARN_OPT = "UP0125";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_EARN_BILL = "UP0041";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_TAX = "UP0010";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_NOTES = "UP0053";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_BANK = "UP0201";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_EMP_TAX = "UP0062";
        public const string ACCPAC_VIEW_UP_EMPLOYEE_TAX_OPT = "UP0126";


        // TX - TAX VIEWS
        public const string ACCPAC_VIEW_TX_GRP = "TX0003";
        /// <summary>
        /// Tax header and detail are TX0011 and TX0012, while class, authority and group hold the
        /// low numbers TX0001 to TX0003.
        /// </summary>
        public const string ACCPAC_VIEW_TX_HEADER = "TX0011";
        public const string ACCPAC_VIEW_TX_DETAIL = "TX0012";
        public const string ACCPAC_VIEW_TX_CLS = "TX0001";
        public const string ACCPAC_VIEW_TX_AUTH = "TX0002";

        // AS - MANUFACTURING
        // AS - WORK CENTERS
        public const string ACCPAC_VIEW_AS_MF_WC = "MF0006";
        /// <summary>
        /// The AS heading is only a grouping: the values start with MF and, for clock on/off, SC,
        /// so searching for AS-prefixed ids finds none of them.
        /// </summary>
        public const string ACCPAC_VIEW_AS_MF_WC_RSRC = "MF0008";
        public const string ACCPAC_VIEW_AS_MF_WC_TOOL = "MF0009";
        // AS - OPERATIONS
        public const string ACCPAC_VIEW_AS_MF_OP = "MF0017";
        public const string ACCPAC_VIEW_AS_MF_OP_DET = "MF0018";
        // AS - PRODUCTION ORDERS
        public const string ACCPAC_VIEW_AS_MF_ORD = "MF0022";
        public const string ACCPAC_VIEW_AS_MF_ORD_OP = "MF0024";
        // AS - CLOCK ON/OFF
        public const string ACCPAC_VIEW_AS_SHOP_OPERATOR = "SC0002";
        public const string ACCPAC_VIEW_AS_SHOP_STATION = "SC0003";
        public const string ACCPAC_VIEW_AS_SHOP_WORK_CTR_DTL = "SC0006";
        public const string ACCPAC_VIEW_AS_SHOP_CTL_ENTRY = "SC0007";
        public const string ACCPAC_VIEW_AS_SHOP_CTL_OPT = "SC0998";
        // AS - BILLS OF MATERIAL
        public const string ACCPAC_VIEW_AS_BOM = "MF0011";
        /// <summary>
        /// Bill-of-material ids run MF0011 to MF0016 for the bill and its operations, resources,
        /// tools, components and subs, then jump to MF0045, MF0053 and MF0056.
        /// </summary>
        public const string ACCPAC_VIEW_AS_BOM_OPS = "MF0012";
        public const string ACCPAC_VIEW_AS_BOM_RSRC = "MF0013";
        public const string ACCPAC_VIEW_AS_BOM_TOOL = "MF0014";
        public const string ACCPAC_VIEW_AS_BOM_COMP = "MF0015";
        public const string ACCPAC_VIEW_AS_BOM_SUB = "MF0016";
        public const string ACCPAC_VIEW_AS_BOM_BTCH_MO = "MF0045";
        public const string ACCPAC_VIEW_AS_BOM_INST = "MF0053";
        public const string ACCPAC_VIEW_AS_BOM_COPRD = "MF0056";

        // RM - RETURNS MANAGEMENT
        public const string ACCPAC_VIEW_RM_OPT_DTL = "RA0031";
        /// <summary>
        /// Returns management values start with RA, not RM; the header and detail are RA0001 and
        /// RA0002, and their options RA0033 and RA0034.
        /// </summary>
        public const string ACCPAC_VIEW_RM_HDR = "RA0001";
        public const string ACCPAC_VIEW_RM_DTL = "RA0002";
        public const string ACCPAC_VIEW_RM_SER = "RA0018";
        public const string ACCPAC_VIEW_RM_COM = "RA0020";
        public const string ACCPAC_VIEW_RM_LOT = "RA0021";
        public const string ACCPAC_VIEW_RM_KIT = "RA0022";
        public const string ACCPAC_VIEW_RM_KIT_SER = "RA0023";
        public const string ACCPAC_VIEW_RM_KIT_LOT = "RA0024";
        public const string ACCPAC_VIEW_RM_BOM = "RA0026"; //n/a - tested
        public const string ACCPAC_VIEW_RM_HDR_OPT = "RA0033";
        public const string ACCPAC_VIEW_RM_DTL_OPT = "RA0034";

        // EB - NOTES
        public const string ACCPAC_VIEW_EB_NOTE_TYPE = "EB0032";
        public const string ACCPAC_VIEW_EB_NOTE = "EB0033";
        public const string ACCPAC_VIEW_EB_DOC = "EB0035";

        // AM - ASSET ACQUISITION
        public const string ACCPAC_VIEW_AM_SETUP = "AM0019";
        /// <summary>
        /// Setup and optional-field detail stand apart from the acquisition views AM0352 to AM0356,
        /// which cover batch, entry, detail, detail options and units.
        /// </summary>
        public const string ACCPAC_VIEW_AM_OPT_DTL = "AM0202";
        // AM - DETAIL SCREEN
        public const string ACCPAC_VIEW_AM_ACQUIS_BTCH = "AM0352";
        public const string ACCPAC_VIEW_AM_ACQUIS_ENTRY = "AM0353";
        public const string ACCPAC_VIEW_AM_ACQUIS_DETAIL = "AM0354";
        public const string ACCPAC_VIEW_AM_ACQUIS_DETAIL_OPT = "AM0355";
        public const string ACCPAC_VIEW_AM_ACQUIS_UNIT = "AM0356";
        // AM - ACQUISITION TEMPLATES
        public const string ACCPAC_VIEW_AM_ACQUIS_TEMPLATE = "AM0057";

        // CB - CASH BOOK
        public const string ACCPAC_VIEW_CB_OPT_DTL = "CB0500";
        /// <summary>
        /// Cash book ids CB0009 to CB0016 are consecutive for batch, header and the views from
        /// CB0011 onward. Header options CB0404 sit above detail options CB0403, and posting is far
        /// off at CB0095.
        /// </summary>
        public const string ACCPAC_VIEW_CB_BTCH = "CB0009";
        public const string ACCPAC_VIEW_CB_HEADER = "CB0010";
        public const string ACCPAC_VIEW_CB_DETAIL = "CB0011";
        public const string ACCPAC_VIEW_CB_DETAIL_ALLOC = "CB0012";
        public const string ACCPAC_VIEW_CB_DETAIL3 = "CB0013";
        public const string ACCPAC_VIEW_CB_MISC = "CB0014";
        public const string ACCPAC_VIEW_CB_DETAIL5 = "CB0015";
        public const string ACCPAC_VIEW_CB_DETAIL6 = "CB0016";
        public const string ACCPAC_VIEW_CB_DETAIL_OPT = "CB0403";
        public const string ACCPAC_VIEW_CB_HEADER_OPT = "CB0404";
        public const string ACCPAC_VIEW_CB_POST = "CB0095";

        // CW -
        // CW - OPTIONAL FIELDS
        public const string ACCPAC_VIEW_CW_OPT_DTL = "CW0111";
        /// <summary>
        /// CW0111 and CW0410 both sit under the optional-fields heading, while receipts have their
        /// own options view at CW0113.
        /// </summary>
        public const string ACCPAC_VIEW_CW_OPT = "CW0410";
        // CW - RECEIPTS
        public const string ACCPAC_VIEW_CW_RCP_BTCH = "CW0101";
        public const string ACCPAC_VIEW_CW_RCP_HDR = "CW0102";
        public const string ACCPAC_VIEW_CW_RCP_DET = "CW0103";
        public const string ACCPAC_VIEW_CW_RCP_DET_JOB = "CW0137";
        public const string ACCPAC_VIEW_CW_RCP_OPT = "CW0113";
        public const string ACCPAC_VIEW_CW_RCP_ATTACH = "CW0150";
        public const string ACCPAC_VIEW_CW_RCP_ATTACH_DET = "CW0151";
        // CW - MISCELLANOUS
        public const string ACCPAC_VIEW_CW_RCP_MISC = "CW0211";
        public const string ACCPAC_VIEW_CW_RCP_MISC_CHG = "CW0213";
        // CW - BATCH POSTING
        public const string ACCPAC_VIEW_CW_RCP_DOC = "CW0119";
        public const string ACCPAC_VIEW_CW_RCP_PND_INV = "CW0123";
        public const string ACCPAC_VIEW_CW_RCP_DOC_PRC = "CW0122";

        // VM - SERVICE MANAGEMENT
        // VM - INITIALISATION
        public const string ACCPAC_VIEW_VM_CLS_TYP = "VM0006";
        public const string ACCPAC_VIEW_VM_JOB_TYP = "VM0007";
        public const string ACCPAC_VIEW_VM_EMP = "VM0009";
        // VM - INVENTORY MAINTENANCE
        public const string ACCPAC_VIEW_VM_SVC = "VM0010";
        public const string ACCPAC_VIEW_VM_SVC_CTR = "VM0011";
        public const string ACCPAC_VIEW_VM_MODEL = "VM0012";
        public const string ACCPAC_VIEW_VM_SITE = "VM0015";
        public const string ACCPAC_VIEW_VM_EQUIP = "VM0016";
        public const string ACCPAC_VIEW_VM_AGREE = "VM0018";
        public const string ACCPAC_VIEW_VM_SCHED = "VM0020";
        public const string ACCPAC_VIEW_VM_CST_HDR = "VM0032";
        public const string ACCPAC_VIEW_VM_CST_DTL = "VM0033";
        public const string ACCPAC_VIEW_VM_CST_CTNT = "VM0034";
        public const string ACCPAC_VIEW_VM_SUBCTC = "VM0036";
        public const string ACCPAC_VIEW_VM_DOC_HDR = "VM0050";
        // VM - NOTES
        public const string ACCPAC_VIEW_VM_DOC_NOT_HDR = "VM0052";
        /// <summary>
        /// Under the notes heading, the document-related views run from VM0052 to VM0075, followed
        /// by assignment and resource views from VM0110 onward.
        /// </summary>
        public const string ACCPAC_VIEW_VM_DOC_NOT_DTL = "VM0053";
        public const string ACCPAC_VIEW_VM_DOC_BDG_HDR = "VM0057";
        public const string ACCPAC_VIEW_VM_DOC_BDG_DTL = "VM0058";
        public const string ACCPAC_VIEW_VM_DOC_TRN = "VM0060";
        public const string ACCPAC_VIEW_VM_DOC_PHS = "VM0061";
        public const string ACCPAC_VIEW_VM_DOC_EQU = "VM0062";
        public const string ACCPAC_VIEW_VM_FLT_REG = "VM0064";
        public const string ACCPAC_VIEW_VM_DOC_BIL = "VM0067";
        public const string ACCPAC_VIEW_VM_DOC_SRV = "VM0068";
        public const string ACCPAC_VIEW_VM_DOC_ITM = "VM0069";
        public const string ACCPAC_VIEW_VM_DOC_SER = "VM0070";
        public const string ACCPAC_VIEW_VM_DOC_TSK = "VM0071";
        public const string ACCPAC_VIEW_VM_DOC_LOT = "VM0072";
        public const string ACCPAC_VIEW_VM_DOC_TRN_CLS = "VM0075";
        public const string ACCPAC_VIEW_VM_ASSIGN = "VM0110";
        public const string ACCPAC_VIEW_VM_RSRC = "VM0111";
        public const string ACCPAC_VIEW_VM_RSRC_TIME = "VM0112";
        // VM - RESOURCE TIME ENTRY
        public const string ACCPAC_VIEW_VM_RSRC_TIME_ACT = "VM0113";
        public const string ACCPAC_VIEW_VM_RSRC_TIME_BIL = "VM0114";
        public const string ACCPAC_VIEW_VM_RSRC_TIME_REC = "VM0115";
        public const string ACCPAC_VIEW_VM_EQU_MTR = "VM0195";
        public const string ACCPAC_VIEW_VM_CTC_PRO = "VM0197";
        public const string ACCPAC_VIEW_VM_SIT_CTC = "VM0198";
        // VM - BILLING BATCH
        public const string ACCPAC_VIEW_VM_CPY_DOC = "VM0221";

    }
}
