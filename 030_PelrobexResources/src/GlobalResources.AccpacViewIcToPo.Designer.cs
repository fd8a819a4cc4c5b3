#pragma warning disable 1591

namespace Pelrobex.Resources {
    
    
    public partial class GlobalResources {

        /// <summary>
        /// Each property reads the text for its own key on every call; nothing is cached here, so a
        /// change to the culture in effect takes effect on the next read. The key string must match
        /// the property name and the resource entry exactly, because lookups are case-sensitive
        /// unless the ResourceManager is set to ignore case.
        /// </summary>
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_SER_NO {
            get {
                // GetString returns null when the key is in none of the cultures it checks, so
                // callers must handle a null display text. It throws if no resource set can be
                // found at all, and also if the entry holds something other than a string.
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_SER_NO", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _OPT keys follow the same pattern as their base view key. Renaming the entry in the
        /// resource file without also renaming this literal makes the property return null rather
        /// than fail at build time.
        /// </summary>
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// For a culture with no entry of its own, the lookup falls back through parent cultures to
        /// the neutral resources. A text added only to one culture file therefore shows up in
        /// English everywhere else.
        /// </summary>
        public static string ACCPAC_VIEW_IC_TFR_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_TFR_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_TFR_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_TFR_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_TFR_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_TFR_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_TFR_DTL_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_TFR_DTL_SER_NO", resourceCulture);
            }
        }
        
        /// <summary>
        /// HDR and DTL keys are separate entries. Editing one text does not change the other, even
        /// where both read the same.
        /// </summary>
        public static string ACCPAC_VIEW_IC_TFR_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_TFR_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_TFR_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_TFR_HDR_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no HDR/DTL suffix. It is read the same way as the others, so nothing in
        /// this accessor depends on the suffix.
        /// </summary>
        public static string ACCPAC_VIEW_IC_UOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_UOM", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MF_ISS keys begin here and the MF_RCP keys follow. Each set has DTL, HDR, LOT_NO,
        /// OPT and SER_NO entries, and each entry is looked up independently.
        /// </summary>
        public static string ACCPAC_VIEW_MF_ISS_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_ISS_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_ISS_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_ISS_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_ISS_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_ISS_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_ISS_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_ISS_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_ISS_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_ISS_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_RCP_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_RCP_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_RCP_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_RCP_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_RCP_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_RCP_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_RCP_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_RCP_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_MF_RCP_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_MF_RCP_SER_NO", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OE keys repeat one set of suffixes for CRD, INV, ORD and SHI. A new suffix added to
        /// one of these needs its own property and resource entry for each; the lookup does not
        /// build keys from parts.
        /// </summary>
        public static string ACCPAC_VIEW_OE_CRD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_BOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_BOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_KIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_KIT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and its siblings spell the suffix LOTNO and SERNO, while the plain detail keys
        /// use LOT_NO. The literal must keep the spelling stored in the resource file.
        /// </summary>
        public static string ACCPAC_VIEW_OE_CRD_DTL_KIT_LOTNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_KIT_LOTNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_KIT_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_KIT_SERNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_OPT_MISC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_OPT_MISC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_DTL_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_DTL_SERNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CRD_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CRD_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_CREDIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_CREDIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_BOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_BOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_KIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_KIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_KIT_LOTNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_KIT_LOTNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_KIT_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_KIT_SERNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_OPT_MISC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_OPT_MISC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_DTL_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_DTL_SERNO", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FROM_ keys stand alone and have no DTL or OPT partners in this set.
        /// </summary>
        public static string ACCPAC_VIEW_OE_INV_FROM_SHIP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_FROM_SHIP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_PAYSCHED {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_PAYSCHED", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INV_PREPAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INV_PREPAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_INVOICE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_INVOICE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_BOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_BOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_KIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_KIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_KIT_LOTNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_KIT_LOTNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_KIT_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_KIT_SERNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_OPT_MISC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_OPT_MISC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_DTL_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_DTL_SERNO", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing entry here yields null from the lookup, not the key text. Any display code
        /// that concatenates this value gets an empty-looking result, not an error.
        /// </summary>
        public static string ACCPAC_VIEW_OE_ORD_FROM_QUOTE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_FROM_QUOTE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_GEN_STUB {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_GEN_STUB", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_PAYSCHED {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_PAYSCHED", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORD_PREPAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORD_PREPAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_ORDER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_ORDER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_PRICE_VIEW {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_PRICE_VIEW", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_PRINT_FLAG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_PRINT_FLAG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_BOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_BOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_KIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_KIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_KIT_LOTNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_KIT_LOTNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_KIT_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_KIT_SERNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_OPT_MISC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_OPT_MISC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_DTL_SERNO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_DTL_SERNO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_FROM_ORDER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_FROM_ORDER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_PAYSCHED {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_PAYSCHED", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHI_PREPAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHI_PREPAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_OE_SHIPMENT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_OE_SHIPMENT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PM keys pair each HDR/DTL view with an _OPT entry. Every pair is two independent
        /// lookups.
        /// </summary>
        public static string ACCPAC_VIEW_PM_CHARGE_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CHARGE_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CHARGE_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CHARGE_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CHARGE_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CHARGE_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CHARGE_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CHARGE_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_CAT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_CAT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_CAT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_CAT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_PROJ {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_PROJ", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_PROJ_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_PROJ_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_RES {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_RES", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_RES_CAT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_RES_CAT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_CNTRCT_RES_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_CNTRCT_RES_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_COST_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_COST_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_COST_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_COST_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_COST_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_COST_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_COST_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_COST_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_EQU_USG_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_EQU_USG_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_EQU_USG_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_EQU_USG_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_EQU_USG_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_EQU_USG_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_EQU_USG_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_EQU_USG_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_ALL_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_ALL_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_ALL_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_ALL_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_ALL_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_ALL_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_ALL_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_ALL_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_RTN_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_RTN_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_RTN_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_RTN_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_RTN_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_RTN_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_RTN_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_RTN_HDR_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// These keys end in LOT and SER, not LOT_NO or SER_NO. The literal has to match the
        /// resource file exactly.
        /// </summary>
        public static string ACCPAC_VIEW_PM_MAT_RTN_LOT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_RTN_LOT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_RTN_SER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_RTN_SER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_USG_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_USG_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_USG_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_USG_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_USG_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_USG_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_USG_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_USG_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_USG_LOT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_USG_LOT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_MAT_USG_SER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_MAT_USG_SER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_EXP_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_EXP_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_EXP_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_EXP_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PM_TIMECARD_TOT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PM_TIMECARD_TOT_DTL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PO keys use OPT_FLD instead of the OPT suffix seen above. Code that derives keys by
        /// pattern across modules would not find these entries.
        /// </summary>
        public static string ACCPAC_VIEW_PO_CRD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_ADD_COST_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_ADD_COST_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_ADD_COST_SUPER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_ADD_COST_SUPER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_ADD_COSTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_ADD_COSTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_COST_DIST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_COST_DIST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_DIST_PRORATE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_DIST_PRORATE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_DTL_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_DTL_LOTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_DTL_LOTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_DTL_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_DTL_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_DTL_SERIALS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_DTL_SERIALS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_FUNCTIONS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_FUNCTIONS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_POST_COST_DIST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_POST_COST_DIST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_CRD_RCPS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_CRD_RCPS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PO_INV keys mirror the PO_CRD keys that come before them. Each one still reads its
        /// own entry and does not share text with its CRD counterpart.
        /// </summary>
        public static string ACCPAC_VIEW_PO_INV {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_ADD_COST_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_ADD_COST_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_ADD_COST_SUPER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_ADD_COST_SUPER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_ADD_COSTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_ADD_COSTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_COST_DIST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_COST_DIST", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
