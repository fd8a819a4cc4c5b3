/*
 * Holds the tooltip texts of the grid's button bar as string properties kept in ViewState. Each
 * getter returns the value stored under that property's own ViewState key. When nothing is stored
 * there, it returns the matching text from the localizedstrings member instead. Each setter stores
 * null in place of a value equal to that localized text, so ViewState carries only real overrides,
 * and then calls the inherited Changed method. The private constants feed only the design-time
 * DefaultValue attributes, except REF, which is also the ViewState key of Refresh.
 */
using System.Web.UI;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// This class represents all tooltips of the button bar.
    /// </summary>
    /// <remarks><para>Each property corresponds to a unique tooltip for each button in the button bar.The default value is assigned by using the value in localized strings</para>
    /// </remarks>
    
    public class ButtonTooltips : PropertiesCollection
    {
        /// <summary>
        /// These English texts are used as design-time DefaultValue values for the properties
        /// below. Nothing here ties them to the localizedstrings values that a getter falls back to
        /// at run time.
        /// </summary>
        private const string FIRSTROW="First row";
        private const string PREVROW="Previous row";
        private const string PREVPAGE="Previous page";
        private const string CHPGSIZE="Change page size";
        private const string PGSIZE="Page size";
        private const string NXTROW="Next row";
        private const string NXTPG="Next page";
        private const string LSTROW="Last row";
        private const string EDROW="Edit row";
        private const string DELROW="Delete row";
        /// <summary>
        /// REF is also the ViewState key of Refresh. Editing its text therefore changes both the
        /// designer default and the key, and a value saved under the old key is no longer read
        /// back.
        /// </summary>
        private const string REF="Refresh";
        private const string PRINT="Print grid";
        private const string SAVCHANGES="Save changes";
        private const string CANLCHANGES="Cancel changes";
        private const string GOTOPAGE="Go to page";
        private const string PGINDEX="Page index";
        private const string SELECTPG="Select Page";
        /// <summary>
        /// Internal, so only code in this assembly creates instances. Both arguments go straight to
        /// the PropertiesCollection base, and every getter and setter below dereferences
        /// localizedstrings from there.
        /// </summary>
        internal ButtonTooltips(IPropertiesCollectionOwner Owner,GridLocalizationStrings localizedstring):base(Owner,localizedstring)
        {
        }
        /// <summary>
        /// This property is not used for this class
        /// </summary>
        public override bool CheckAllProperties
        {
            // Overridden to report false regardless of which tooltips hold overrides; nothing in
            // this class reads it.
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Specifies the tooltip for FirstRow ButtonBarItem
        /// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for FirstRow ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(FIRSTROW)]
        
        public string FirstRow
        {
            // This is the read path every property here shares. An entry stored under the
            // property's key wins; otherwise the localized text is returned, so an untouched
            // tooltip keeps following localizedstrings.
            get
            {
                // A null entry means no override was assigned, or the last assignment was the
                // localized text or null.
                object o=this.ViewState["FirstRow"];
                if(o==null)
                    return localizedstrings.ButtonBarFirstRowToolTip;
                // The cast holds because the setter only ever stores a string or null under this
                // key. Any other type stored here would throw InvalidCastException.
                return (string)o;
            }
            // This is the write path every property here shares.
            set
            {
                // Assigning the localized text stores null rather than the text, so the getter
                // keeps following localizedstrings. Assigning null also stores null and so resets
                // to the localized text. An empty string is kept as is and yields an empty
                // tooltip. Example: setting FirstRow to "Jump to top" stores that string; setting
                // it back to the current ButtonBarFirstRowToolTip value stores null again.
                this.ViewState["FirstRow"]=((value!=localizedstrings.ButtonBarFirstRowToolTip)?value:null);
                // Called on every assignment, including those that merely reset to the localized
                // text or repeat the current value.
                this.Changed();                
            }
        }
        /// <summary>
        /// Specifies the tooltip for PreviousRow ButtonBarItem
        /// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for PreviousRow ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(PREVROW)]
        public string PreviousRow
        {
            get
            {
                // The key "TitlePrevRow" differs from the property name. Every property's key must
                // stay distinct because all of them share this object's ViewState. Renaming a key
                // means overrides stored under the old name are no longer read.
                object o=this.ViewState["TitlePrevRow"];
                if(o==null)
                    return localizedstrings.ButtonBarPreviousRowToolTip;
                return (string)o;
            }
            set
            {
                this.ViewState["TitlePrevRow"]=((value!=localizedstrings.ButtonBarPreviousRowToolTip)?value:null);
                this.Changed();
            }
        }
		/// <summary>
		/// Specifies the tooltip for PreviousPage ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for PreviousPage ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(PREVPAGE)]
		public string PreviousPage
		{
			get
			{
				object o=this.ViewState["PrevPg"];
				if(o==null)
					return localizedstrings.ButtonBarPreviousPageToolTip;
				return (string)o;
			}
			set
			{
				// Same null-for-default rule. A later change in ButtonBarPreviousPageToolTip shows
				// through only while no other text has been stored here.
				this.ViewState["PrevPg"]=((value!=localizedstrings.ButtonBarPreviousPageToolTip)?value:null);
				this.Changed();
			}
		}

		/// <summary>
		/// Specifies the tooltip for ChangePageSize ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for ChangePageSize ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(CHPGSIZE)]
		public string ChangePageSize
		{
			get
			{
				object o=this.ViewState["TitleChPgSz"];
				if(o==null)
					return localizedstrings.ButtonBarChangePageSizeToolTip;
				return (string)o;
			}
			set
			{
				// String != compares by value, ordinally and case-sensitively. Example: if
				// ButtonBarChangePageSizeToolTip were "Change page size", assigning exactly that
				// text stores null. Assigning "change page size" differs in case, so it is stored
				// as an override.
				this.ViewState["TitleChPgSz"]=((value!=localizedstrings.ButtonBarChangePageSizeToolTip)?value:null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for ChangePageSizeEdit ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for ChangePageSizeEdit ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(PGSIZE)]
        public string ChangePageSizeEdit
		{
			// The designer default comes from PGSIZE, while ChangePageSize uses CHPGSIZE. The two
			// items also use separate keys, "TitlePgSzEdit" and "TitleChPgSz", so their overrides
			// are independent.
			get
			{
				object o=this.ViewState["TitlePgSzEdit"];
				if(o==null)
					return localizedstrings.ButtonBarChangePageSizeEditToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["TitlePgSzEdit"]=((value!=localizedstrings.ButtonBarChangePageSizeEditToolTip)?value:null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for NextRow ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for NextRow ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(NXTROW)]
        public string NextRow
		{
			get
			{
				object o=this.ViewState["NextRow"];
				// Here the key matches the property name, as it does for FirstRow, LastRow,
				// EditRow and Print; the other keys are abbreviations.
				if(o==null)
					return localizedstrings.ButtonBarNextRowToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["NextRow"]=((value!=localizedstrings.ButtonBarNextRowToolTip)?value:null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for NextPage ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for NextPage ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(NXTPG)]
		public string NextPage
		{
			get
			{
				object o=this.ViewState["NextPg"];
				if(o==null)
					return localizedstrings.ButtonBarNextPageToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["NextPg"]=((value!=localizedstrings.ButtonBarNextPageToolTip)?value:null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for LastRow ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for LastRow ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(LSTROW)]
		public string LastRow
		{
			get
			{
				object o=this.ViewState["LastRow"];
				if(o==null)
					return localizedstrings.ButtonBarLastRowToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["LastRow"]=((value!=localizedstrings.ButtonBarLastRowToolTip)?value:null);
				this.Changed();
			}
		}

		/// <summary>
		/// Specifies the tooltip for EditRow ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for EditRow ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(EDROW)]
		public string EditRow
		{
			get
			{
				object o=this.ViewState["EditRow"];
				if(o==null)
					return localizedstrings.ButtonBarEditRowToolTip;
				return (string)o;
			}
			set
			{
				// An empty string differs from the localized text, so it is stored. The getter
				// then returns the empty string rather than falling back.
				this.ViewState["EditRow"]=((value!=localizedstrings.ButtonBarEditRowToolTip) ? value : null);
				this.Changed();
			}
		}

		/// <summary>
		/// Specifies the tooltip for DeleteRow ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for DeleteRow ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(DELROW)]
		public string DeleteRow
		{
			get
			{
				object o=this.ViewState["DelRow"];
				if(o==null)
					return localizedstrings.ButtonBarDeleteRowToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["DelRow"]=((value!=localizedstrings.ButtonBarDeleteRowToolTip) ? value : null);
				this.Changed();
			}
		}

		/// <summary>
		/// Specifies the tooltip for Refresh ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for Refresh ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(REF)]
		public string Refresh
		{
			get
			{
				// The key is the REF constant rather than a literal, so the stored value sits
				// under the same text that DefaultValue names.
				object o=this.ViewState[REF];
				if(o==null)
					return localizedstrings.ButtonBarRefreshToolTip;
				return (string)o;
			}
			set
			{
				// Equality with ButtonBarRefreshToolTip decides between storing the value and
				// storing null; REF itself plays no part in that comparison.
				this.ViewState[REF]=((value!=localizedstrings.ButtonBarRefreshToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for Print ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for Print ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(PRINT)]
		public string Print
		{
			get
			{
				object o=this.ViewState["Print"];
				if(o==null)
					return localizedstrings.ButtonBarPrintToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["Print"]=((value!=localizedstrings.ButtonBarPrintToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for SaveChanges ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for SaveChanges ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(SAVCHANGES)]
		public string SaveChanges
		{
			get
			{
				// The key "SaveChng" pairs with "CancChng" below; each save and cancel tooltip is
				// stored and reset on its own.
				object o=this.ViewState["SaveChng"];
				if(o==null)
					return localizedstrings.ButtonBarSaveChangesToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["SaveChng"]=((value!=localizedstrings.ButtonBarSaveChangesToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for CancelChanges ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for CancelChanges ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(CANLCHANGES)]
		public string CancelChanges
		{
			get
			{
				object o=this.ViewState["CancChng"];
				if(o==null)
					return localizedstrings.ButtonBarCancelChangesToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["CancChng"]=((value!=localizedstrings.ButtonBarCancelChangesToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for PageIndex ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for PageIndex ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue("Page")]
        public string PageIndex
		{
			// The designer default here is the literal "Page", not one of the constants. PGINDEX
			// is used by GoToPageEdit instead.
			get
			{
				object o=this.ViewState["PgInd"];
				if(o==null)
					return localizedstrings.ButtonBarPageIndexToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["PgInd"]=((value!=localizedstrings.ButtonBarPageIndexToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for GoToPage ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for GoToPage ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(GOTOPAGE)]
		public string GoToPage
		{
			get
			{
				object o=this.ViewState["GoToPg"];
				if(o==null)
					return localizedstrings.ButtonBarGoToPageToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["GoToPg"]=((value!=localizedstrings.ButtonBarGoToPageToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for GoToPageEdit ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for GoToPageEdit ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(PGINDEX)]
        public string GoToPageEdit
		{
			// The designer default is PGINDEX. The key "GoToPgEdit" is separate from GoToPage's
			// "GoToPg", so the two tooltips do not overwrite each other.
			get
			{
				object o=this.ViewState["GoToPgEdit"];
				if(o==null)
					return localizedstrings.ButtonBarGoToPageEditToolTip;
				return (string)o;
			}
			set
			{
				this.ViewState["GoToPgEdit"]=((value!=localizedstrings.ButtonBarGoToPageEditToolTip) ? value : null);
				this.Changed();
			}
		}
		/// <summary>
		/// Specifies the tooltip for selectPage ButtonBarItem
		/// </summary>
        [System.ComponentModel.Description("Specifies the tooltip for selectPage ButtonBarItem")]
        [System.ComponentModel.Category("Strings")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(SELECTPG)]
		public string SelectPage
		{
			get
			{
				object o=this.ViewState["SelectPg"];
				if(o==null)
					return localizedstrings.ButtonBarSelectPageToolTip;
				return (string)o;
			}
			set
			{
				// As in every setter above, a value equal to ButtonBarSelectPageToolTip is stored
				// as null before Changed runs.
				this.ViewState["SelectPg"]=((value!=localizedstrings.ButtonBarSelectPageToolTip) ? value : null);
				this.Changed();
			}
		}


    }
}
