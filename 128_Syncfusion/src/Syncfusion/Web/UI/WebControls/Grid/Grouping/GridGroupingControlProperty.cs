/*
 * Exposes the grid's appearance and behavior settings as designer-visible properties, most of
 * which persist in the control's ViewState so they survive postbacks. The color and flag
 * properties share one pattern: the getter returns a built-in default when the ViewState entry is
 * missing, and the setter clears the entry when given that default, which keeps the state small.
 * Other flags read and write through a lazily created Options object, and the image, tooltip and
 * button bar collections are also created on first access. The file also holds a search event with
 * lock-free subscription, designer-change callbacks, and a page count that chooses among several
 * sources of row totals.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System;
using System.Web;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Interfaces=Syncfusion.Grouping;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Grouping;
using Syncfusion.Linq;
using CO = Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode.CallbackObject;
using MDT= Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode.Data.MetaDataType;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;
using System.Reflection.Emit;
using System.Data.Common;
using System.Web.SessionState;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridGroupingControl : System.Web.UI.WebControls.DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner,
            IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        #region Public props

        /// <summary>
        /// The DefaultValue attribute names the same known color the getter falls back to, so the
        /// designer's notion of the default matches what is returned at run time.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDarkDark"),
       Description("Specifies the border color of hot-tracked buttons in a Bar."),
       Bindable(true)
     ]
        public Color BarButtonHotTrackBorderColor
        {
            get
            {
                // A null entry means the property was never set or was assigned its default, so
                // the getter supplies ControlDarkDark instead of casting null.
                object clr = ViewState["BarButtonHotTrackBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDarkDark);
                return (Color)clr;
            }
            set
            {
                // Only the known color ControlDarkDark clears the entry. A color made with
                // Color.FromArgb that has the same ARGB values is not a known color, so
                // IsKnownColor is false and it is stored as a custom value even though it renders
                // the same. A named color such as Color.Red is known but differs from
                // ControlDarkDark, so it is stored as well.
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDarkDark))
                    ViewState["BarButtonHotTrackBorderColor"] = value;
                else
                    ViewState["BarButtonHotTrackBorderColor"] = null;
            }
        }

        /// <summary>
        /// Same null-means-default pattern as the bar button color, with ControlDark as the value
        /// the getter returns and the setter refuses to store.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDark"),
       Description("Specifies the border color of row header buttons."),
       Bindable(true)
     ]
        public Color RowButtonBorderColor
        {
            get
            {
                object clr = ViewState["RowButtonBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)clr;
            }
            set
            {
                // Assigning Color.FromKnownColor(KnownColor.ControlDark) writes null, so a later
                // read goes through the fallback branch and still yields ControlDark.
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDark))
                    ViewState["RowButtonBorderColor"] = value;
                else
                    ViewState["RowButtonBorderColor"] = null;
            }
        }

        /// <summary>
        /// Shares its default, ControlDark, with RowButtonBorderColor, but the two are separate
        /// ViewState keys, so changing one leaves the other at its default.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDark"),
       Description("Specifies the background color of hot-tracked row header cells."),
       Bindable(true)
     ]
        public Color RowButtonHotTrackBackColor
        {
            get
            {
                object clr = ViewState["RowButtonHotTrackBackColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDark))
                    ViewState["RowButtonHotTrackBackColor"] = value;
                else
                    ViewState["RowButtonHotTrackBackColor"] = null;
            }
        }

        /// <summary>
        /// Hot-track border for row header cells; ControlDarkDark is both the getter's fallback and
        /// the value the setter clears.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDarkDark"),
       Description("Specifies the border color of the hot-tracked row header cells."),
       Bindable(true)
     ]
        public Color RowButtonHotTrackBorderColor
        {
            get
            {
                object clr = ViewState["RowButtonHotTrackBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDarkDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDarkDark))
                    ViewState["RowButtonHotTrackBorderColor"] = value;
                else
                    ViewState["RowButtonHotTrackBorderColor"] = null;
            }
        }

        /// <summary>
        /// Back color of a header while it is dragged; follows the same store-only-when-not-default
        /// rule, here against ControlDark.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDark"),
       Description("Specifies the background color of the column header being dragged by the end user."),
       Bindable(true)
     ]
        public Color DraggingHeaderBackColor
        {
            get
            {
                object clr = ViewState["DraggingHeaderBackColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDark))
                    ViewState["DraggingHeaderBackColor"] = value;
                else
                    ViewState["DraggingHeaderBackColor"] = null;
            }
        }

        /// <summary>
        /// Border color for the dragged header, defaulting to ControlDarkDark like the other
        /// hot-track and drag borders in this file.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDarkDark"),
       Description("Specifies the border color of the column header being dragged."),
       Bindable(true)
     ]
        public Color DraggingHeaderBorderColor
        {
            get
            {
                object clr = ViewState["DraggingHeaderBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDarkDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDarkDark))
                    ViewState["DraggingHeaderBorderColor"] = value;
                else
                    ViewState["DraggingHeaderBorderColor"] = null;
            }
        }

        /// <summary>
        /// Unlike the other colors here, the default is KnownColor.Control, so assigning Control
        /// resets the entry while ControlDark is stored as a custom value.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "Control"),
       Description("Specifies the background color of expand Buttons."),
       Bindable(true)
     ]
        public Color ExpandButtonBackColor
        {
            get
            {
                object clr = ViewState["ExpandButtonBackColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.Control);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.Control))
                    ViewState["ExpandButtonBackColor"] = value;
                else
                    ViewState["ExpandButtonBackColor"] = null;
            }
        }

        /// <summary>
        /// Border color of expand buttons, with ControlDark as the unstored default.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDark"),
       Description("Specifies the border color of the expand buttons."),
       Bindable(true)
     ]
        public Color ExpandButtonBorderColor
        {
            get
            {
                object clr = ViewState["ExpandButtonBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDark))
                    ViewState["ExpandButtonBorderColor"] = value;
                else
                    ViewState["ExpandButtonBorderColor"] = null;
            }
        }

        /// <summary>
        /// Hover back color of expand buttons, default ControlDark.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDark"),
       Description("Specifies the background color of the hot-tracked expand buttons."),
       Bindable(true)
     ]
        public Color ExpandButtonHotTrackBackColor
        {
            get
            {
                object clr = ViewState["ExpandButtonHotTrackBackColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDark))
                    ViewState["ExpandButtonHotTrackBackColor"] = value;
                else
                    ViewState["ExpandButtonHotTrackBackColor"] = null;
            }
        }

        /// <summary>
        /// Hover border color of expand buttons, default ControlDarkDark.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDarkDark"),
       Description("Specifies the border color of the hot-tracked expand buttons."),
       Bindable(true)
     ]
        public Color ExpandButtonHotTrackBorderColor
        {
            get
            {
                object clr = ViewState["ExpandButtonHotTrackBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDarkDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDarkDark))
                    ViewState["ExpandButtonHotTrackBorderColor"] = value;
                else
                    ViewState["ExpandButtonHotTrackBorderColor"] = null;
            }
        }

        /// <summary>
        /// Enum-valued variant of the pattern: the comparison is a plain equality against
        /// BorderStyle.Dashed, since there is no known-color distinction to make.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(BorderStyle.Dashed),
       Description("Specifies the style of the focused row border in the grid."),
       Bindable(true)
     ]
        public BorderStyle FocusedBorderStyle
        {
            get
            {
                object clr = ViewState["FocusedBorderStyle"];
                if (clr == null)
                    return BorderStyle.Dashed;
                return (BorderStyle)clr;
            }
            set
            {
                // Storing null for Dashed means the getter's fallback supplies it; any other
                // style, including NotSet, is kept in ViewState.
                if ((value != BorderStyle.Dashed))
                    ViewState["FocusedBorderStyle"] = value;
                else
                    ViewState["FocusedBorderStyle"] = null;
            }
        }

        /// <summary>
        /// Focus border color, falling back to the system Highlight color when unset.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "Highlight"),
       Description("Specifies the color of the focused row border in the grid."),
       Bindable(true)
     ]
        public Color FocusedBorderColor
        {
            get
            {
                object clr = ViewState["FocusedBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.Highlight);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.Highlight))
                    ViewState["FocusedBorderColor"] = value;
                else
                    ViewState["FocusedBorderColor"] = null;
            }
        }

        /// <summary>
        /// Border color of hot-tracked column headers, default ControlDarkDark.
        /// </summary>
        [
       Category("Appearance"),
       DefaultValue(typeof(Color), "ControlDarkDark"),
       Description("Specifies the border color of the hot-tracked headers."),
       Bindable(true)
     ]
        public Color HeaderHotTrackBorderColor
        {
            get
            {
                object clr = ViewState["HeaderHotTrackBorderColor"];
                if (clr == null)
                    return Color.FromKnownColor(KnownColor.ControlDarkDark);
                return (Color)clr;
            }
            set
            {
                if (!value.IsKnownColor || (value.ToKnownColor() != KnownColor.ControlDarkDark))
                    ViewState["HeaderHotTrackBorderColor"] = value;
                else
                    ViewState["HeaderHotTrackBorderColor"] = null;
            }
        }

        /// <summary>
        /// Default true, so a missing entry reads as enabled.
        /// </summary>
        [
        DefaultValue(true),
        Description("Enables hover effect for button bars."),
       ]
        public bool HotTrackButtons
        {
            get
            {
                object clr = ViewState["HotTrackButtons"];
                if (clr == null)
                    return true;
                return (bool)ViewState["HotTrackButtons"];
            }
            // False is stored explicitly rather than removed, because the getter returns true for
            // a missing entry.
            set
            {
                // Both branches write an entry, so after any assignment the ViewState holds an
                // explicit bool rather than relying on the missing-entry default.
                if ((value == true))
                    ViewState["HotTrackButtons"] = value;
                else
                    ViewState["HotTrackButtons"] = false;
            }
        }

        /// <summary>
        /// Created on first access with this control as its owner. The properties below that
        /// forward to Options keep their storage and defaults there rather than in this control's
        /// ViewState.
        /// </summary>
        internal Options Options
        {
            get
            {
                if (options == null)
                    options = new Options(this);
                return options;
            }
        }

        /// <summary>
        /// Pass-through to Options; nothing is stored here.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(true),
        Description("Specifies a value indicating whether the group drop area is displayed.")]
        public bool ShowGroupDropArea
        {
            get
            {
                return this.Options.ShowGroupDropArea;
            }
            set
            {
                this.Options.ShowGroupDropArea = value;
            }
        }

        /// <summary>
        /// Each accessor builds a new delegate from the snapshot it read and publishes it only if
        /// the field still holds that snapshot. If another thread changed the field in between,
        /// CompareExchange returns the newer value, the loop retries with it, and no concurrent
        /// subscription or removal is lost.
        /// </summary>
        [Category("Behavior"), Description("Occurs after the search button is clicked in the SearchTextBox.")]
        public event OnSearchTextEventHandler SearchDataSourceEvent
        {
            add
            {
                OnSearchTextEventHandler prev;
                OnSearchTextEventHandler curr = searchDataSourceEvent;
                do
                {
                    prev = curr;
                    // Delegate.Combine with a null prev returns value itself, so the first
                    // subscriber becomes the whole delegate.
                    OnSearchTextEventHandler next = (OnSearchTextEventHandler)System.Delegate.Combine(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(ref searchDataSourceEvent, next, prev);
                } while (curr != prev);
            }
            remove
            {
                OnSearchTextEventHandler prev;
                OnSearchTextEventHandler curr = searchDataSourceEvent;
                do
                {
                    prev = curr;
                    // Removing a handler that was never added returns prev unchanged, so the
                    // exchange succeeds and the field keeps its current value.
                    OnSearchTextEventHandler next = (OnSearchTextEventHandler)System.Delegate.Remove(prev, value);
                    // Delegate.Remove returns null once the last handler is gone, which leaves searchDataSourceEvent
                    // null and makes RaiseOnSearchBoxBeforeUpdatingDataSource skip the call.
                    curr = System.Threading.Interlocked.CompareExchange(ref searchDataSourceEvent, next, prev);
                } while (curr != prev);
            }
        }

        /// <summary>
        /// Runs every subscriber on the same SearchEventArgs instance, so handlers run in
        /// subscription order and the last one to set Cancel decides the result.
        /// </summary>
        public bool RaiseOnSearchBoxBeforeUpdatingDataSource(string searchString)
        {
            SearchEventArgs e = new SearchEventArgs(searchString);
            // searchDataSourceEvent may be null when there are no subscribers, and invoking a null delegate would
            // throw.
            if (searchDataSourceEvent != null)
                this.searchDataSourceEvent(this, e);
            // The caller gets the Cancel flag, which lets a handler veto the data source update
            // that follows the search.
            return e.Cancel;
        }
        /// <summary>
        /// Alias for IsPropertiesChanged: reading or writing this property reads or writes that
        /// flag directly.
        /// </summary>
        public bool ReCreateChildControls
        {
            get
            {
                return IsPropertiesChanged;
            }
            set
            {
                IsPropertiesChanged = value;
            }
        }
        /// <summary>
        /// The DefaultValue of false matches the getter, which returns false when no entry exists.
        /// </summary>
        [Category("Behavior"),
            DefaultValue(false),
                Description("Filter the grid records based on the search text entered.")]
        public bool ShowSearchBox
        {
            get
            {
                // Only the presence of the entry is checked, not its stored value; this works
                // because the setter writes an entry only for true.
                if (ViewState["ShowSearchBox"] != null)
                    return true;
                return false;
            }
            set
            {
                // False removes the key instead of storing null or false, so the entry exists only
                // while the box is shown.
                if (value)
                    ViewState["ShowSearchBox"] = value;
                else
                    ViewState.Remove("ShowSearchBox");
            }
        }
        /// <summary>
        /// Forwarded to Options, like ShowGroupDropArea.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(true),
        Description("Specifies a value indicating whether the current record Indicator is displayed.")]
        public bool ShowIndicator
        {
            get
            {
                return this.Options.ShowIndicator;
            }
            set
            {
                this.Options.ShowIndicator = value;
            }
        }

        /// <summary>
        /// Turns the focused-row border on; its look comes from FocusedBorderStyle and
        /// FocusedBorderColor above.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(false),
        Description("Specifies whether a border with a specified color and style is drawn around the focused row.")]
        public bool ShowFocusedBorder
        {
            get
            {
                return this.Options.ShowFocusedBorder;
            }
            set
            {
                this.Options.ShowFocusedBorder = value;
            }
        }

        /// <summary>
        /// Forwarded to Options.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(false),
        Description(" Specifies whether the controls in the grid are drawn flat.")]
        public bool FlatStyle
        {
            get
            {
                return this.Options.FlatStyle;
            }
            set
            {
                this.Options.FlatStyle = value;
            }
        }

        /// <summary>
        /// Forwarded to Options; HotTrackButtons above is a separate ViewState flag and is not tied
        /// to this one.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(false),
        Description("Specifies whether the HotTrack feature is enabled.")]
        public bool HotTrack
        {
            get
            {
                return this.Options.HotTrack;
            }
            set
            {
                this.Options.HotTrack = value;
            }
        }

        /// <summary>
        /// Created on first access with this control as owner. Unlike ButtonBars, no TrackViewState
        /// call is made at creation.
        /// </summary>
        [Category("Appearance"), PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            NotifyParentProperty(true), Description("Contains file names of the images used by the grid control.")]
        public Images Images
        {
            get
            {
                if (this.images == null)
                {
                    this.images = new Images(this);
                }

                return this.images;
            }
        }

        /// <summary>
        /// First access creates the collection and reads TableDescriptor, passing the Localization
        /// object it returns at that moment, so tooltip texts are built from the localization in
        /// effect then.
        /// </summary>
        [NotifyParentProperty(true),
        Description("Contains tooltip texts for the bar buttons used by the grid control."), PersistenceMode(PersistenceMode.InnerProperty),
        Category("Strings"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonTooltips ButtonTooltips
        {
            get
            {
                if (this.buttonTooltips == null)
                {
                    this.buttonTooltips = new ButtonTooltips(this, this.TableDescriptor.Localization);
                }

                return this.buttonTooltips;
            }
        }

        /// <summary>
        /// Forwarded to Options.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Specifies a value indicating whether to display a confirmation dialog when the end user tries to delete a row from the grid.")]
        public bool ConfirmDelete
        {
            get
            {
                return this.Options.ConfirmDelete;
            }
            set
            {
                this.Options.ConfirmDelete = value;
            }
        }

        /// <summary>
        /// Default false; true is stored and false clears the entry, so only an enabled state takes
        /// up ViewState.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false),
        Description("Enables ExcelEditMode for Grid Headers.")]
        public bool HeaderExcelEdit
        {
            get
            {
                object clr = ViewState["HeaderExcelEdit"];
                if (clr == null) return false;
                else
                    return (bool)clr;
            }
            set
            {
                if (value == true)
                    ViewState["HeaderExcelEdit"] = value;
                else
                    ViewState["HeaderExcelEdit"] = null;
            }
        }
        /// <summary>
        /// Same true-stored, false-cleared rule as HeaderExcelEdit.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false),
        Description("Enables ExcelEditMode for Grid Cell.")]
        public bool ExcelEditMode
        {
            get
            {
                object val = ViewState["ExcelEditMode"];
                if (val == null)
                    return false;
                else
                    return (bool)val;
            }
            set
            {
                if (value == true)
                    ViewState["ExcelEditMode"] = value;
                else
                    ViewState["ExcelEditMode"] = null;
            }
        }

        /// <summary>
        /// When never assigned, the getter returns true regardless of whether either edit mode is
        /// on.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Enables AutoUpdate for ExcelEditMode.")]
        public bool ExcelEditAutoUpdate
        {
            get
            {
                object val = ViewState["ExcelEditAutoUpdate"];
                if (val == null)
                    return true;
                return (bool)val;
            }
            set
            {
                // True is stored only if ExcelEditMode or HeaderExcelEdit is already on; otherwise
                // false is stored. Order matters: assigning true before enabling ExcelEditMode
                // stores false, and the getter keeps returning false even after ExcelEditMode is
                // turned on, until this property is assigned again.
                if ((ExcelEditMode || HeaderExcelEdit) && !(value == false))
                    ViewState["ExcelEditAutoUpdate"] = value;
                else
                    ViewState["ExcelEditAutoUpdate"] = false;
            }
        }

        /// <summary>
        /// Default true, so a missing entry reads as true.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Enable to Save EmptyValue for ExcelEditMode.")]
        public bool SaveEmpty
        {
            get
            {
                object val = ViewState["SaveEmpty"];
                if (val == null)
                    return true;
                else
                    return (bool)val;
            }
            set
            {
                // Either branch writes an entry. False must be stored because a missing entry
                // means true, and true is stored explicitly as well.
                if (value == true)
                    ViewState["SaveEmpty"] = value;
                else
                    ViewState["SaveEmpty"] = false;
            }
        }

        /// <summary>
        /// Forwarded to Options.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Specifies a value indicating whether the end user can perform sorting by multiple columns on the grid control.")]
        public bool AllowMultiSorting
        {
            get
            {
                return this.Options.AllowMultiSorting;
            }
            set
            {
                this.Options.AllowMultiSorting = value;
            }
        }

        /// <summary>
        /// Default false; only true is kept in ViewState.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false),
        Description("Specifies a value indicating whether the end user can perform selection with following copy of selected cells to clipboard.")]
        public bool AllowDragSelectForCopy
        {
            get
            {
                object clr = ViewState["AllowDragSelectForCopy"];
                if (clr == null) return false;
                else
                    return (bool)clr;
            }
            set
            {
                if (value == true)
                    ViewState["AllowDragSelectForCopy"] = value;
                else
                    ViewState["AllowDragSelectForCopy"] = null;
            }
        }

        /// <summary>
        /// Backed by a field, not ViewState, so a value assigned in code during one request is not
        /// carried into the next by view state. There is no DefaultValue attribute; the initial
        /// value is whatever the field holds.
        /// </summary>
        [Category("Appearance"),
    Description("Specifies back color of selection rectangle.")]
        public Color DragSelectionBackColor
        {
            get
            {
                return m_cDragSelectionBackColor;
            }
            set
            {
                m_cDragSelectionBackColor = value;
            }
        }

        /// <summary>
        /// Default false; false clears the entry.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false),
        Description("Specifies a value indicating whether the user can drag and drop the rows into other html elements.")]
        public bool AllowDragOnSelect
        {
            get
            {
                object clr = ViewState["AllowDragOnSelect"];
                if (clr == null) return false;
                else
                    return (bool)clr;
            }
            set
            {
                if (value == true)
                    ViewState["AllowDragOnSelect"] = value;
                else
                    ViewState["AllowDragOnSelect"] = null;
            }
        }
        /// <summary>
        /// Inverse of the flags above: the default is true, so only false is stored and true clears
        /// the entry.
        /// </summary>
        public bool AutoSaveChildControlChanges
        {
            get
            {
                object clr = ViewState["AutoSaveChildControlChanges"];
                if (clr == null)
                    return true;
                else
                    return (bool)clr;
            }
            set
            {
                if (value != true)
                {
                    ViewState["AutoSaveChildControlChanges"] = false;
                }
                else
                    ViewState["AutoSaveChildControlChanges"] = null;
            }
        }

        /// <summary>
        /// Forwarded to Options.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies a value indicating whether a postback is generated when the end user double clicks on a row.")]
        public bool PostBackOnRowDblClick
        {
            get
            {
                return this.Options.PostBackOnRowDblClick;
            }
            set
            {
                this.Options.PostBackOnRowDblClick = value;
            }
        }

        /// <summary>
        /// Forwarded to Options.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(false),
        Description("Specifies a value indicating whether a postback is generated each time focus shifts to another row within the current page.")]
        public bool PostBackOnFocusedChanged
        {
            get
            {
                return this.Options.PostBackOnFocusedChanged;
            }
            set
            {
                this.Options.PostBackOnFocusedChanged = value;
            }
        }

        /// <summary>
        /// Created on first access with this control as owner.
        /// </summary>
        [Description("Returns a collection of Button Bars in the GridGroupingControl control."),
        Editor(typeof(Syncfusion.Web.UI.WebControls.Grid.Grouping.Design.BarCollectionEditor), typeof(UITypeEditor)),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public ButtonBarCollection ButtonBars
        {
            get
            {
                if (buttonBars == null)
                {
                    buttonBars = new ButtonBarCollection(this);

                    // If the control is already tracking view state when the collection is first
                    // created, the collection starts tracking too, so changes made to it from then
                    // on are recorded in its own state.
                    if (IsTrackingViewState)
                        ((IStateManager)buttonBars).TrackViewState();
                }

                return buttonBars;
            }
        }

        /// <summary>
        /// Default false; only true is stored.
        /// </summary>
        [Description("Gets or sets a value indicating whether the grid is in read-only mode.")]
        [DefaultValue(false), Category("Behavior")]
        public bool ReadOnly
        {
            get
            {
                object val = ViewState["ReadOnly"];
                if (val == null)
                    return false;
                else
                    return (bool)val;
            }
            set
            {
                if (value == true)
                    ViewState["ReadOnly"] = value;
                else
                    ViewState["ReadOnly"] = null;
            }
        }

        /// <summary>
        /// Default false; only true is stored.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gets or sets a value indicating whether the grid must scroll to current row after callback/postback."), Category("Behavior")]
        public bool EnsureCurrentRowVisibility
        {
            get
            {
                object val = ViewState["EnsureCurrentRowVisibility"];
                if (val == null) return false;
                else
                    return (bool)val;
            }
            set
            {
                if (value == true)
                    ViewState["EnsureCurrentRowVisibility"] = value;
                else
                    ViewState["EnsureCurrentRowVisibility"] = null;
            }
        }
        #endregion

        /// <summary>
        /// Changes from a property collection and from Options are reported the same way, through
        /// NotifyDesignerOfChanges.
        /// </summary>
        void IPropertiesCollectionOwner.OnPropertiesCollectionChanged()
        {
            this.NotifyDesignerOfChanges();
        }

        void IOptionsOwner.OnOptionsChanged()
        {
            this.NotifyDesignerOfChanges();
        }

        /// <summary>
        /// The body is empty, so a call through IOptionsOwner has no effect on this control.
        /// </summary>
        void IOptionsOwner.ResetRowListCreated()
        {
        }

        /// <summary>
        /// Backed by a plain field. TemplateContainer tells the page parser that the naming
        /// container for binding expressions in the template is GridButtonBarItemCellTemplated.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), DefaultValue(null),
        TemplateContainer(typeof(GridButtonBarItemCellTemplated))]
        [Description("Specifies the template used for rendering buttons displayed within Button Bars of the GridGroupingControl control.")]
        public virtual ITemplate ButtonTemplate
        {
            get
            {
                return this.barBtnTemplate;
            }
            set
            {
                this.barBtnTemplate = value;
            }
        }

        #region GroupDropAreaTemplate

        /// <summary>
        /// XmlIgnore keeps the template out of XML serialization, and Browsable(false) hides it
        /// from the property grid.
        /// </summary>
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), XmlIgnoreAttribute()]
        [Description("Gets / sets the template used to display the group drop area of the GroupingGridWebControl control when no grouping is applied.")]
        public virtual ITemplate GroupDropAreaTemplate
        {
            get
            {
                return this.groupDropAreaTemplate;
            }
            set
            {
                this.groupDropAreaTemplate = value;
            }
        }
        #endregion 
        /// <summary>
        /// The fallback is read from the localization at every call, so with no override the shown
        /// text follows the localization currently in use.
        /// </summary>
        [Description("Specifies the tooltip text displayed within the group drop area when no grouping is applied.")]
        [Category("Strings"), DefaultValue("Drag a column header here to group by that column")]
        public string GroupDropAreaTextTooltip
        {
            get
            {
                object val = this.ViewState["GroupDropAreaTextTooltip"];
                if (val == null)
                    return this.TableDescriptor.Localization.GroupDropAreaTextTooltip;
                else
                    return (string)val;
            }
            set
            {
                // set only if changed, do not track default value in ViewState
                this.ViewState["GroupDropAreaTextTooltip"] = (value != this.TableDescriptor.Localization.GroupDropAreaTextTooltip) ? value : null;
            }
        }

        /// <summary>
        /// There is no DefaultValue attribute; the default is Localization.DragColumns, read at
        /// every call.
        /// </summary>
        [Description("Specifies the text displayed within the group drop area when no grouping is applied.")]
        [Category("Strings")]
        public string GroupDropAreaText
        {
            get
            {
                object val = this.ViewState["GroupDropAreaText"];
                if (val == null)
                    return this.TableDescriptor.Localization.DragColumns;
                else
                    return (string)val;
            }
            set
            {
                // set only if changed, do not track default value in ViewState
                this.ViewState["GroupDropAreaText"] = (value != this.TableDescriptor.Localization.DragColumns) ? value : null;
            }
        }

        [Description("CSS class of grid grouping control's GroupDropArea."), Category("Appearance"), Bindable(true), Browsable(true)]
        [DefaultValue("")]
        public string GroupDropAreaCssClass
        {
            get
            {
                // While auto format is on, the ViewState entry is ignored and the class comes from
                // the current auto format setting.
                if (UseAutoFormat)
                {
                    GridAutoFormatSettingBase autoFormat = OwnAutoFormatImpl.GetCurrentAutoFormat();
                    return autoFormat.GroupDropAreaCssClass;
                }
                object val = this.ViewState["GroupDropAreaCssClass"];
                if (val == null)
                    return "";
                else
                    return (string)val;
            }
            set
            {
                // set only if changed, do not track default value in ViewState
                if (!UseAutoFormat)
                    this.ViewState["GroupDropAreaCssClass"] = (value != "") ? value : null;
            }
        }

        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        internal int VisibleRowsCount
        {
            get
            {
                // Counts the display elements of the top-level group; a GridHiddenSection in the
                // first slot is not a visible row and is excluded. For example, 11 elements with a
                // hidden section first gives 10.
                int vrc = this.Table.TopLevelGroup.DisplayElements.Count;
                return (this.Table.TopLevelGroup.DisplayElements[0] is GridHiddenSection) ? vrc - 1 : vrc;
            }
        }

        /// <summary>
        /// Chooses the page count source in a fixed order: a known total row count, the paging info
        /// when it needs total pages, on-demand paging with at least one button bar, and finally
        /// the visible rows.
        /// </summary>
        internal int Pages
        {
            get
            {
                DataSourceSelectArguments args = this.SelectArguments;
                // -1 means no total was reported. For example, a TotalRowCount of 45 with a
                // PageSize of 10 gives Math.Ceiling(4.5), which is 5.
                if (args.TotalRowCount != -1)
                    return (int)Math.Ceiling((double)args.TotalRowCount / this.PageSize);
                // Used only when no total was reported and the paging info asks for total pages,
                // in which case the last page number it holds is the count.
                if (this.pic != null && this.pic.gpi.NeedTotalPagesInfo)
                    return this.pic.LastPage;
                // With on-demand paging, the count comes from _totalRowCount rather than from the
                // rows now displayed.
                if (this.PageManager.EnableOnDemandPaging && this.ButtonBars.Count != 0)
                    return (int)Math.Ceiling((double)this._totalRowCount / this.PageSize);
                // Group headers on the visible page are not counted as rows. For example, 23
                // visible rows with 3 group headers and a PageSize of 10 gives ceil(20 / 10.0),
                // which is 2.
                return (int)Math.Ceiling((this.VisibleRowsCount - ((this.pic != null) ? this.pic.VisiblePage.GroupHeaders.Count : 0)) / (double)this.PageSize);
            }
        }

        /// <summary>
        /// True once CurrentPage reaches or passes Pages. With 5 pages, CurrentPage 5 or 6 gives
        /// true and 4 gives false; if Pages is 0, any non-negative CurrentPage counts as last.
        /// </summary>
        internal bool CurrentPageIsLast()
        {
            return(this.Pages <= this.CurrentPage);
        }

        #region IsEditing

        /// <summary>
        /// Read from the current table's record manager on each access, not from ViewState, and
        /// there is no setter.
        /// </summary>
        [Description("Returns true if the current row is being edited.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsEditing
        {
            get
            {
                return this.CurrentTable.CurrentRecordManager.IsEditing;
            }
        }

        #endregion       

    }
}
