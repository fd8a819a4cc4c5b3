using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Linq;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Contains all the culture localized strings
    /// </summary>
    /// <example>
    /// The below example demonstrates how to set the Hindi (India) culture using the Localizable Strings feature
    /// <code>
    /// Create a Resource file with the name like GridGrouping.hi-IN.resx 
    /// </code>
    /// </example>
    [Serializable]
    public sealed class GridLocalizationStrings : LocalizationBase
    {
        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLocalizationStrings"/> class with 
        /// CurrentCulture as default language culture 
        /// </summary>
        public GridLocalizationStrings()
            : this((CultureInfo)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLocalizationStrings"/> class with 
        /// the specified language culture   
        /// </summary>
        /// <param name="culture"> The language culture of the resources </param>
        public GridLocalizationStrings(CultureInfo culture)
            : this((string)null, culture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLocalizationStrings"/> class with  
        /// the specified language culture    
        /// </summary>
        /// <param name="resourcePath"> The file path to the culture resource </param>
        /// <param name="culture"> The language culture of the resources </param>
        public GridLocalizationStrings(string resourcePath, CultureInfo culture)
            : base(resourcePath, "GridGrouping", culture)
        {
            // The prefix must end with a dot, because the base class appends the resource name
            // directly. Example: this value plus "GridGrouping" gives the manifest name
            // "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.GridGrouping". It has to be
            // set before anything reads Resources. The base constructor only assigns the
            // dictionary, so setting it here is early enough.
            this.DefaultPath = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.";
        }

        /// <summary>
        /// Exports every loaded entry for client scripts, with each key lowercased. Reading
        /// Resources here triggers the lazy load if it has not run yet. Only the loaded set is
        /// exported, never the separate embedded fallback set built by GetLocalizedString.
        /// </summary>
        public IDictionary<string, string> ConvertToJson()
        {
            // Keys are lowercased with the invariant culture, so the exported keys are the same
            // in every culture. Under tr-TR, for example, "IListException" still starts with a
            // dotted i. Two keys that lowercase
            // to the same text make ToDictionary throw an ArgumentException.
            return this.Resources.ToDictionary(k => k.Key.ToString(CultureInfo.CurrentCulture).ToLower(CultureInfo.InvariantCulture), k => k.Value);
        }

        #endregion

        #region "Properties"
        
        /// <summary>
        /// Gets a boolean value representing whether the culture resource file exist or not.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                // This returns false until something has read Resources. Read a localized string
                // or call ConvertToJson first to get the real state.
                return this.IsDefaultResource;
            }
        }

        /// <summary>Gets the FilterBarAll localized string</summary>
        public string FilterBarAll
        {
            get
            {
                // The first localized read of an instance loads the whole set, from the resx file
                // or from the embedded resources. Later reads use the cached dictionary.
                return this.GetLocalizedString("FilterBarAll");
            }
        }

        /// <summary>Gets the FilterBarCustom localized string</summary>
        public string FilterBarCustom
        {
            get
            {
                // A key missing from the loaded set is looked up in the embedded GridGrouping
                // resources. This lets a partial culture file override only some texts.
                return this.GetLocalizedString("FilterBarCustom");
            }
        }

        /// <summary>Gets the FilterBarEmpty localized string</summary>
        public string FilterBarEmpty
        {
            get
            {
                // When the key is absent from both the culture file and the embedded set, this
                // getter throws instead of returning an empty string.
                return this.GetLocalizedString("FilterBarEmpty");
            }
        }

        /// <summary>Gets the Page localized string</summary>
        public string Page
        {
            get
            {
                // The key text must match an entry name in the resources. In the loaded set the
                // match ignores case; in the embedded fallback set it is exact.
                return this.GetLocalizedString("Page");
            }
        }
        /// <summary>Gets the PagingCaptionText localized string</summary>
        public string PagingCaptionText
        {
            get
            {
                return this.GetLocalizedString("PagingCaptionText");
            }
        }
        /// <summary>Gets the EmptyRecordsText localized string</summary>
        public string EmptyRecordsText
        {
            get
            {
                return this.GetLocalizedString("EmptyRecordsText");
            }
        }
        /// <summary>Gets the FilterDialogTitle localized string</summary>
        public string FilterDialogTitle
        {
            get
            {
                return this.GetLocalizedString("FilterDialogTitle");
            }
        }

        /// <summary>Gets the FilterDialogColumnName localized string</summary>
        public string FilterDialogColumnName
        {
            get
            {
                return this.GetLocalizedString("FilterDialogColumnName");
            }
        }

        /// <summary>Gets the FilterDialogFilterCondition localized string</summary>
        public string FilterDialogFilterCondition
        {
            get
            {
                return this.GetLocalizedString("FilterDialogFilterCondition");
            }
        }

        /// <summary>Gets the FilterDialogCurrentCondition localized string</summary>
        public string FilterDialogCurrentCondition
        {
            get
            {
                return this.GetLocalizedString("FilterDialogCurrentCondition");
            }
        }

        /// <summary>Gets the FilterDialogCompareOperator localized string</summary>
        public string FilterDialogCompareOperator
        {
            get
            {
                return this.GetLocalizedString("FilterDialogCompareOperator");
            }
        }

        /// <summary>Gets the FilterDialogCompareText localized string</summary>
        public string FilterDialogCompareText
        {
            get
            {
                return this.GetLocalizedString("FilterDialogCompareText");
            }
        }

        /// <summary>Gets the FilterDialogLogicalOperationText localized string</summary>
        public string FilterDialogLogicalOperationText
        {
            get
            {
                return this.GetLocalizedString("FilterDialogLogicalOperationText");
            }
        }

        /// <summary>Gets the FilterDialogLogicalOR localized string</summary>
        public string FilterDialogLogicalOR
        {
            get
            {
                return this.GetLocalizedString("FilterDialogLogicalOR");
            }
        }

        /// <summary>Gets the DataTypeException localized string</summary>
        public string DataTypeException
        {
            get
            {
                return this.GetLocalizedString("DataTypeException");
            }
        }

        /// <summary>Gets the FilterDialogLogicalAND localized string</summary>
        public string FilterDialogLogicalAND
        {
            get
            {
                return this.GetLocalizedString("FilterDialogLogicalAND");
            }
        }

        /// <summary>Gets the CaptionItems localized string</summary>
        public string CaptionItems
        {
            get
            {
                return this.GetLocalizedString("CaptionItems");
            }
        }

        /// <summary>Gets the FilterAdd localized string</summary>
        public string FilterAdd
        {
            get
            {
                return this.GetLocalizedString("FilterAdd");
            }
        }

        /// <summary>Gets the FilterRemove localized string</summary>
        public string FilterRemove
        {
            get
            {
                return this.GetLocalizedString("FilterRemove");
            }
        }

        /// <summary>Gets the FilterEquals localized string</summary>
        public string FilterEquals
        {
            get
            {
                return this.GetLocalizedString("FilterEquals");
            }
        }
        /// <summary>
        /// Like its neighbours, this reads the "FilterNotEquals" entry through the
        /// file-then-embedded lookup.
        /// </summary>
        public string FilterNotEquals
        {
            get
            {
                return this.GetLocalizedString("FilterNotEquals");
            }
        }

        /// <summary>Gets the FilterLessThan localized string</summary>
        public string FilterLessThan
        {
            get
            {
                return this.GetLocalizedString("FilterLessThan");
            }
        }

        /// <summary>Gets the FilterLessThanOrEqualTo localized string</summary>
        public string FilterLessThanOrEqualTo
        {
            get
            {
                return this.GetLocalizedString("FilterLessThanOrEqualTo");
            }
        }

        /// <summary>Gets the FilterGreaterThan localized string</summary>
        public string FilterGreaterThan
        {
            get
            {
                return this.GetLocalizedString("FilterGreaterThan");
            }
        }

        /// <summary>Gets the FilterGreaterThanOrEqualTo localized string</summary>
        public string FilterGreaterThanOrEqualTo
        {
            get
            {
                return this.GetLocalizedString("FilterGreaterThanOrEqualTo");
            }
        }

        /// <summary>Gets the FilterLike localized string</summary>
        public string FilterLike
        {
            get
            {
                return this.GetLocalizedString("FilterLike");
            }
        }

        /// <summary>Gets the FilterMatch localized string</summary>
        public string FilterMatch
        {
            get
            {
                return this.GetLocalizedString("FilterMatch");
            }
        }

        /// <summary>Gets the FilterBarCustomSelection localized string</summary>
        public string FilterBarCustomSelection
        {
            get
            {
                return this.GetLocalizedString("FilterBarCustomSelection");
            }
        }

        /// <summary>Gets the FilterDateAlert localized string</summary>
        public string FilterDateAlert
        {
            get
            {
                return this.GetLocalizedString("FilterDateAlert");
            }
        }

        /// <summary>Gets the FilterNumberAlert localized string</summary>
        public string FilterNumberAlert
        {
            get
            {
                return this.GetLocalizedString("FilterNumberAlert");
            }
        }

        /// <summary>Gets the SearchButtonText localized string</summary>
        public string SearchButtonText
        {
            get
            {
                return this.GetLocalizedString("SearchButtonText");
            }
        }

        /// <summary>Gets the DragColumns localized string</summary>
        public string DragColumns
        {
            get
            {
                return this.GetLocalizedString("DragColumns");
            }
        }

        /// <summary>Gets the GetDataException localized string</summary>
        public string GetDataException
        {
            get
            {
                return this.GetLocalizedString("GetDataException");
            }
        }

        /// <summary>Gets the DataSourceException localized string</summary>
        public string DataSourceException
        {
            get
            {
                return this.GetLocalizedString("DataSourceException");
            }
        }

        /// <summary>Gets the PropertyNullException localized string</summary>
        public string PropertyNullException
        {
            get
            {
                return this.GetLocalizedString("PropertyNullException");
            }
        }

        /// <summary>Gets the IListException localized string</summary>
        public string IListException
        {
            get
            {
                return this.GetLocalizedString("IListException");
            }
        }

        /// <summary>Gets the IDataSourceException localized string</summary>
        public string IDataSourceException
        {
            get
            {
                return this.GetLocalizedString("IDataSourceException");
            }
        }

        /// <summary>Gets the ScriptManagerException localized string</summary>
        public string ScriptManagerException
        {
            get
            {
                return this.GetLocalizedString("ScriptManagerException");
            }
        }

        /// <summary>Gets the ScriptManagerNullException localized string</summary>
        public string ScriptManagerNullException
        {
            get
            {
                return this.GetLocalizedString("ScriptManagerNullException");
            }
        }

        /// <summary>Gets the BarItemCollectionException localized string</summary>
        public string BarItemCollectionException
        {
            get
            {
                return this.GetLocalizedString("BarItemCollectionException");
            }
        }

        /// <summary>Gets the BarItemException localized string</summary>
        public string BarItemException
        {
            get
            {
                return this.GetLocalizedString("BarItemException");
            }
        }

        /// <summary>Gets the TableScrollerException localized string</summary>
        public string TableScrollerException
        {
            get
            {
                return this.GetLocalizedString("TableScrollerException");
            }
        }

        /// <summary>Gets the ViewStateException localized string</summary>
        public string ViewStateException
        {
            get
            {
                return this.GetLocalizedString("ViewStateException");
            }
        }

        /// <summary>Gets the OptionsStateException localized string</summary>
        public string OptionsStateException
        {
            get
            {
                return this.GetLocalizedString("OptionsStateException");
            }
        }

        /// <summary>Gets the EditFormColumnIndexException localized string</summary>
        public string EditFormColumnIndexException
        {
            get
            {
                return this.GetLocalizedString("EditFormColumnIndexException");
            }
        }

        /// <summary>Gets the GroupCallException localized string</summary>
        public string GroupCallException
        {
            get
            {
                return this.GetLocalizedString("GroupCallException");
            }
        }

        /// <summary>Gets the PageSizeException localized string</summary>
        public string PageSizeException
        {
            get
            {
                return this.GetLocalizedString("PageSizeException");
            }
        }

        /// <summary>Gets the ReadonlyException localized string</summary>
        public string ReadonlyException
        {
            get
            {
                return this.GetLocalizedString("ReadonlyException");
            }
        }

        /// <summary>Gets the DuplicatesException localized string</summary>
        public string DuplicatesException
        {
            get
            {
                return this.GetLocalizedString("DuplicatesException");
            }
        }

        /// <summary>Gets the Column localized string</summary>
        public string Column
        {
            get
            {
                return this.GetLocalizedString("Column");
            }
        }

        /// <summary>Gets the StackedHeader localized string</summary>
        public string StackedHeader
        {
            get
            {
                return this.GetLocalizedString("StackedHeader");
            }
        }


        /// <summary>Gets the SummaryColumn localized string</summary>
        public string SummaryColumn
        {
            get
            {
                return this.GetLocalizedString("SummaryColumn");
            }
        }

        /// <summary>Gets the MatchingPropertyException localized string</summary>
        public string MatchingPropertyException
        {
            get
            {
                return this.GetLocalizedString("MatchingPropertyException");
            }
        }

        /// <summary>Gets the ExportRangeException localized string</summary>
        public string ExportRangeException
        {
            get
            {
                return this.GetLocalizedString("ExportRangeException");
            }
        }

        /// <summary>Gets the ClosingCharException localized string</summary>
        public string ClosingCharException
        {
            get
            {
                return this.GetLocalizedString("ClosingCharException");
            }
        }

        /// <summary>Gets the BeginInitException localized string</summary>
        public string BeginInitException
        {
            get
            {
                return this.GetLocalizedString("BeginInitException");
            }
        }

        /// <summary>Gets the WrongtypeException localized string</summary>
        public string WrongtypeException
        {
            get
            {
                return this.GetLocalizedString("WrongtypeException");
            }
        }

        /// <summary>Gets the NavigatorBarException localized string</summary>
        public string NavigatorBarException
        {
            get
            {
                return this.GetLocalizedString("NavigatorBarException");
            }
        }

        /// <summary>Gets the PagerBarException localized string</summary>
        public string PagerBarException
        {
            get
            {
                return this.GetLocalizedString("PagerBarException");
            }
        }

        /// <summary>Gets the PagerEdit localized string</summary>
        public string PagerEdit
        {
            get
            {
                return this.GetLocalizedString("PagerEdit");
            }
        }

        /// <summary>Gets the PagerUpdate localized string</summary>
        public string PagerUpdate
        {
            get
            {
                return this.GetLocalizedString("PagerUpdate");
            }
        }


        /// <summary>Gets the PagerCancel localized string</summary>
        public string PagerCancel
        {
            get
            {
                return this.GetLocalizedString("PagerCancel");
            }
        }

        /// <summary>Gets the PagerDelete localized string</summary>
        public string PagerDelete
        {
            get
            {
                return this.GetLocalizedString("PagerDelete");
            }
        }


        /// <summary>Gets the IPagingContainerException localized string</summary>
        public string IPagingContainerException
        {
            get
            {
                return this.GetLocalizedString("IPagingContainerException");
            }
        }


        /// <summary>Gets the NamingContainerException localized string</summary>
        public string NamingContainerException
        {
            get
            {
                return this.GetLocalizedString("NamingContainerException");
            }
        }

        /// <summary>Gets the PagingContainerException localized string</summary>
        public string PagingContainerException
        {
            get
            {
                return this.GetLocalizedString("PagingContainerException");
            }
        }

        /// <summary>Gets the GridPagerItemException localized string</summary>
        public string GridPagerItemException
        {
            get
            {
                return this.GetLocalizedString("GridPagerItemException");
            }
        }

        /// <summary>Gets the PagerFirst localized string</summary>
        public string PagerFirst
        {
            get
            {
                return this.GetLocalizedString("PagerFirst");
            }
        }

        /// <summary>Gets the PagerPrevious localized string</summary>
        public string PagerPrevious
        {
            get
            {
                return this.GetLocalizedString("PagerPrevious");
            }
        }


        /// <summary>Gets the PagerLast localized string</summary>
        public string PagerLast
        {
            get
            {
                return this.GetLocalizedString("PagerLast");
            }
        }

        /// <summary>Gets the PagerNext localized string</summary>
        public string PagerNext
        {
            get
            {
                return this.GetLocalizedString("PagerNext");
            }
        }

        /// <summary>Gets the SearchButtonToolTip localized string</summary>
        public string SearchButtonToolTip
        {
            get
            {
                return this.GetLocalizedString("SearchButtonToolTip");
            }
        }

        /// <summary>Gets the ButtonBarFirstRowToolTip localized string</summary>
        public string ButtonBarFirstRowToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarFirstRowToolTip");
            }
        }

        /// <summary>Gets the ButtonBarPreviousRowToolTip localized string</summary>
        public string ButtonBarPreviousRowToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarPreviousRowToolTip");
            }
        }

        /// <summary>Gets the ButtonBarPreviousPageToolTip localized string</summary>
        public string ButtonBarPreviousPageToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarPreviousPageToolTip");
            }
        }

        /// <summary>Gets the ButtonBarChangePageSizeToolTip localized string</summary>
        public string ButtonBarChangePageSizeToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarChangePageSizeToolTip");
            }
        }

        /// <summary>Gets the ButtonBarChangePageSizeEditToolTip localized string</summary>
        public string ButtonBarChangePageSizeEditToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarChangePageSizeEditToolTip");
            }
        }

        /// <summary>Gets the ButtonBarNextRowToolTip localized string</summary>
        public string ButtonBarNextRowToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarNextRowToolTip");
            }
        }

        /// <summary>Gets the ButtonBarNextPageToolTip localized string</summary>
        public string ButtonBarNextPageToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarNextPageToolTip");
            }
        }

        /// <summary>Gets the ButtonBarLastRowToolTip localized string</summary>
        public string ButtonBarLastRowToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarLastRowToolTip");
            }
        }

        /// <summary>Gets the ButtonBarEditRowToolTip localized string</summary>
        public string ButtonBarEditRowToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarEditRowToolTip");
            }
        }

        /// <summary>Gets the ButtonBarDeleteRowToolTip localized string</summary>
        public string ButtonBarDeleteRowToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarDeleteRowToolTip");
            }
        }

        /// <summary>Gets the ButtonBarRefreshToolTip localized string</summary>
        public string ButtonBarRefreshToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarRefreshToolTip");
            }
        }


        /// <summary>Gets the ButtonBarPrintToolTip localized string</summary>
        public string ButtonBarPrintToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarPrintToolTip");
            }
        }

        /// <summary>Gets the ButtonBarSaveChangesToolTip localized string</summary>
        public string ButtonBarSaveChangesToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarSaveChangesToolTip");
            }
        }


        /// <summary>Gets the ButtonBarCancelChangesToolTip localized string</summary>
        public string ButtonBarCancelChangesToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarCancelChangesToolTip");
            }
        }

        /// <summary>Gets the ButtonBarPageIndexToolTip localized string</summary>
        public string ButtonBarPageIndexToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarPageIndexToolTip");
            }
        }

        /// <summary>Gets the ButtonBarGoToPageToolTip localized string</summary>
        public string ButtonBarGoToPageToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarGoToPageToolTip");
            }
        }

        /// <summary>Gets the ButtonBarGoToPageEditToolTip localized string</summary>
        public string ButtonBarGoToPageEditToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarGoToPageEditToolTip");
            }
        }

        /// <summary>Gets the ButtonBarSelectPageToolTip localized string</summary>
        public string ButtonBarSelectPageToolTip
        {
            get
            {
                return this.GetLocalizedString("ButtonBarSelectPageToolTip");
            }
        }

        /// <summary>Gets the GroupDropAreaTextTooltip localized string</summary>
        public string GroupDropAreaTextTooltip
        {
            get
            {
                return this.GetLocalizedString("GroupDropAreaTextTooltip");
            }
        }

        /// <summary>Gets the excelEditTextBox localized string</summary>
        public string excelEditTextBox
        {
            get
            {
                // Keys that start with a lowercase letter are found in the loaded set because it
                // ignores case. The embedded fallback needs exactly this casing.
                return this.GetLocalizedString("excelEditTextBox");
            }
        }

        /// <summary>Gets the excelEditDropDownCalendar localized string</summary>
        public string excelEditDropDownCalendar
        {
            get
            {
                return this.GetLocalizedString("excelEditDropDownCalendar");
            }
        }

        /// <summary>Gets the excelEditList localized string</summary>
        public string excelEditList
        {
            get
            {
                return this.GetLocalizedString("excelEditList");
            }
        }

        /// <summary>Gets the excelEditCheckBox localized string</summary>
        public string excelEditCheckBox
        {
            get
            {
                return this.GetLocalizedString("excelEditCheckBox");
            }
        }

        /// <summary>Gets the excelEditNumericUpDown localized string</summary>
        public string excelEditNumericUpDown
        {
            get
            {
                return this.GetLocalizedString("excelEditNumericUpDown");
            }
        }

        /// <summary>Gets the excelEditCurrency localized string</summary>
        public string excelEditCurrency
        {
            get
            {
                return this.GetLocalizedString("excelEditCurrency");
            }
        }

        /// <summary>Gets the excelEditMaskEdit localized string</summary>
        public string excelEditMaskEdit
        {
            get
            {
                return this.GetLocalizedString("excelEditMaskEdit");
            }
        }

        /// <summary>Gets the NullDateString localized string</summary>
        public string NullDateString
        {
            get
            {
                return this.GetLocalizedString("NullDateString");
            }
        }
        /// <summary>Gets the CalendarTooltip localized string</summary>
        public string CalendarTooltip
        {
            get
            {
                return this.GetLocalizedString("CalendarTooltip");
            }
        }
        /// <summary>Gets the Checked localized string</summary>
        public string Checked
        {
            get
            {
                return this.GetLocalizedString("Checked");
            }
        }
        /// <summary>Gets the UnChecked localized string</summary>
        public string UnChecked
        {
            get
            {
                // The key casing "UnChecked" must match the embedded entry exactly when the
                // culture file lacks it.
                return this.GetLocalizedString("UnChecked");
            }
        }
        #endregion
    }
}
