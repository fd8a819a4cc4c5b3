/*
 * Defines configurable button bars: ButtonBar keeps its indent, position, button size and button
 * color in ViewState, and each setter removes the key when given the default, so only non-default
 * values are saved. ButtonBar also holds a lazily created editor style and a button template.
 * SaveViewState packs three values into an array: the base state, the style state and the
 * template's build-method name. LoadViewState reads them back in that order and rebuilds the
 * template from the method name. NavigatorBar and PagerBar add static helpers that append fixed
 * default button items to BarItems.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Collections;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class ButtonBar 
        : Bar 
    {
        /// <summary>
        /// Returns true if the bar-level template is set or if any item has its own ButtonTemplate,
        /// and false for an empty item list with no bar template. The foreach casts every element
        /// of BarItems to ButtonBarItem, so any other element type throws.
        /// </summary>
        internal bool AreTemplatesAvailable()
        {
            if (this.buttonTemplate != null) 
                return true;

            foreach (ButtonBarItem bi in (ArrayList)this.BarItems)
            {
                if (bi.ButtonTemplate != null)
                    return true;
            }

            return false;
        }

        public ButtonBar()
        {
        }

        /// <summary>
        /// Produces text such as "Custom (Visible)" or "Custom (Hidden)".
        /// </summary>
        public override string ToString()
        {
            return "Custom ("
                + (this.Visible ? "Visible)" : "Hidden)");
        }

        #region Rendering

        /// <summary>
        /// Gets or sets the vertical indent of ButtonBar.
        /// </summary>
        [
        Bindable(true),
        DefaultValue(typeof(Unit),"15px"),
        Description("Specifies the vertical indent of the ButtonBar.")
        ]
        public Unit VerticalIndent
        {
            // A missing key means the default: (Unit)15 converts the int to 15 pixels, matching
            // the DefaultValue of "15px".
            get
            {
                object x = this.ViewState["VertIndent"];

                if (x == null)
                    return (Unit)15;

                return (Unit)x;
            }

            set
            {
                // Storing the default removes the key rather than saving it. For example, setting
                // 20px stores the value, and setting 15px back clears it so the getter falls back
                // to 15.
                if (value != (Unit)15)
                    this.ViewState["VertIndent"] = value;
                else
                    this.ViewState.Remove("VertIndent");
            }
        }

        /// <summary>
        /// Gets or sets the relative vertical position of ButtonBar.
        /// </summary>
        [
        Bindable(true),
        DefaultValue(RelativePosition.BelowGrid),
        Description("Specifies the relative vertical position of the ButtonBar.")
        ]
        public RelativePosition RelativePosition
        {
            get
            {
                object x = this.ViewState["VertPos"];

                if (x == null)
                    return RelativePosition.BelowGrid;

                return (RelativePosition)x;
            }
            set
            {
                // Follows the same rule as VerticalIndent: BelowGrid is never stored and is what
                // the getter returns when the key is absent.
                if (value != RelativePosition.BelowGrid)
                    this.ViewState["VertPos"] = value;
                else
                    this.ViewState.Remove("VertPos");
            }
        }

        /// <summary>
        /// Gets or sets the button height of buttons used in the ButtonBar.
        /// </summary>
        [
        Bindable(true),
        DefaultValue(typeof(Unit),"24px"),
        Description("Specifies the height of the buttons within the ButtonBar.")
        ]
        public Unit ButtonHeight
        {
            get
            {
                object x = this.ViewState["ButtonHeight"];

                if (x == null)
                    return (Unit)24;

                return (Unit)x;
            }

            set
            {
                // Setting 24px removes the key, and the getter then returns 24 again.
                if (value != (Unit)24)
                    this.ViewState["ButtonHeight"] = value;
                else
                    this.ViewState.Remove("ButtonHeight");
            }
        }

        /// <summary>
        /// Gets or sets the button width of buttons used in the ButtonBar.
        /// </summary>
        [
        Bindable(true),
        DefaultValue(typeof(Unit),"24px"),
        Description("Specifies the width of buttons within the ButtonBar.")
        ]
        public Unit ButtonWidth
        {
            get
            {
                object x = this.ViewState["ButtonWidth"];

                if (x == null)
                    return (Unit)24;

                return (Unit)x;
            }

            set
            {
                // Uses the same default-removal rule as ButtonHeight, with 24 pixels as the
                // default.
                if (value != (Unit)24)
                    this.ViewState["ButtonWidth"] = value;
                else
                    this.ViewState.Remove("ButtonWidth");
            }
        }

        /// <summary>
        /// Gets or sets the button background color of buttons
        /// used in the ButtonBar.
        /// </summary>
        [
        Bindable(true),
        DefaultValue(typeof(KnownColor), "Control"),
        Description("Determines the background color of the buttons within the ButtonBar.")
        ]
        public Color ButtonBackColor
        {
            get
            {
                object x = this.ViewState["ButtonBackColor"];

                // When nothing is stored, the value follows the bar's own Style.BackColor instead
                // of a fixed color.
                if (x == null)
                    return this.Style.BackColor;

                return (Color) x;
            }
            set
            {
                // Only the named known color Control counts as the default here. A Color with the
                // same ARGB made by FromArgb is not a known color, so it is stored. After Control
                // is set, the key is gone and the getter returns Style.BackColor.
                if (value.IsKnownColor != true || value.ToKnownColor() != KnownColor.Control)
                    this.ViewState["ButtonBackColor"] = value;
                else
                    this.ViewState.Remove("ButtonBackColor");
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Specifies the style of the editor if any that accompanies the compound buttons in the ButtonBar.")]
        public TableItemStyle EditorStyle 
        {
            get
            {
                // The style is created on first read. If the bar is already tracking ViewState,
                // tracking starts on the new style at once so later changes are saved. Otherwise
                // the TrackViewState override starts it.
                if (this.editorStyle == null)
                {
                    this.editorStyle = new TableItemStyle();
                    if (this.IsTrackingViewState)
                        ((IStateManager)this.editorStyle).TrackViewState();
                }
                return this.editorStyle;
            }
        }

        /// <summary>
        /// Stays null until EditorStyle is first read; SaveViewState and TrackViewState check this
        /// field directly so they do not create the style.
        /// </summary>
        private TableItemStyle editorStyle;

        /// <summary>
        /// Gets or sets the template used for rendering buttons.
        /// </summary>
        [
        Browsable(false),
        PersistenceModeAttribute(PersistenceMode.InnerProperty),
            TemplateContainer(typeof(GridButtonBarItemCellTemplated)),
            DefaultValue(null),
            Description("Specifies the template used for rendering buttons.")
        ]
        public virtual ITemplate ButtonTemplate
        {
            get
            {
                return this.buttonTemplate;
            }

            set
            {
                this.buttonTemplate = value;
            }
        }

        /// <summary>
        /// The template itself is not stored in ViewState. SaveViewState persists only the name of
        /// its build method, and only when it is a CompiledTemplateBuilder.
        /// </summary>
        private ITemplate buttonTemplate;

        #endregion

        #region Control State

        /// <summary>
        /// Expects the array built by SaveViewState: slot 0 is base state, slot 1 is editor style
        /// state, and slot 2 is the template method name. A null slot is skipped.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] val = (object[])savedState;

                if (val[0] != null)
                    base.LoadViewState(val[0]);

                // Reading EditorStyle here creates the style if it does not exist yet.
                if (val[1] != null)
                    ((IStateManager)this.EditorStyle).LoadViewState(val[1]);

                if (val[2] != null)
                {
                    // Binds an instance delegate to the method with the saved name on
                    // Owner.Owner.NamingContainer. CreateDelegate throws if that object has no
                    // matching method, so the name must resolve on the same container after the
                    // postback.
                    BuildTemplateMethod m = (BuildTemplateMethod)Delegate.CreateDelegate(
                        typeof(BuildTemplateMethod),
                        this.Owner.Owner.NamingContainer,
                        (string)val[2]);

                    // Wraps the bound method so the bar again has a usable ITemplate after state
                    // is restored.
                    this.buttonTemplate = new CompiledTemplateBuilder(m);
                }
            }
        }

        protected override object SaveViewState()
        {
            object baseState = base.SaveViewState();

            object style = null, setterMethodName = null;

            // Uses the field, not the property, so saving never creates an empty style.
            if (this.editorStyle != null)
                style = ((IStateManager)this.editorStyle).SaveViewState();


            // Names the private field of CompiledTemplateBuilder that holds its
            // BuildTemplateMethod delegate; reflection below reads it.
            const string templateBuildMethodFieldName = "_buildTemplateMethod";

            // Templates of any other ITemplate type leave setterMethodName null and are not
            // restored on postback.
            if (this.buttonTemplate != null &&
                this.buttonTemplate is CompiledTemplateBuilder)
            {
                System.Reflection.FieldInfo meField = this.buttonTemplate.GetType().GetField(templateBuildMethodFieldName,
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                BuildTemplateMethod te = meField.GetValue(this.buttonTemplate) as BuildTemplateMethod;

                // The delegate's target method supplies the name later passed to CreateDelegate in
                // LoadViewState. Reading Name through reflection yields the same value as
                // MemberInfo.Name.
                System.Reflection.MemberInfo emb = te.Method;
                System.Reflection.PropertyInfo prop = emb.GetType().GetProperty("Name",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                setterMethodName = prop.GetValue(emb, null);
            }

            // Returning null when all three parts are empty means no state is saved for this bar.
            if (baseState == null && style == null && setterMethodName == null)
                return null;

            // The order must match the indices read in LoadViewState.
            return new object[] {
				baseState, 
				style,  
				setterMethodName};

        }

        protected override void TrackViewState()
        {
            base.TrackViewState();

            // A style created after this point starts tracking in the EditorStyle getter.
            if (this.editorStyle != null)
                ((IStateManager)this.editorStyle).TrackViewState();
        }

        #endregion
    }

    /// <summary>
    /// Uses all of ButtonBar's state and rendering settings, and changes only the ToString text and
    /// its default item set.
    /// </summary>
    public class NavigatorBar 
        : ButtonBar 
    {
        /// <summary>
        /// Appends 13 navigation, edit and command items in a fixed order. Nothing is cleared
        /// first, so a second call adds duplicates.
        /// </summary>
        public static void AddDefaultNavigatorBarButtons(NavigatorBar navigatorBar)
        {
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MoveFirst));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MovePrevPage));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MovePrev));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.ChangePageSize));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MoveNext));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MoveNextPage));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MoveLast));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.EditRow));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.DeleteRow));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.Refresh));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.Print));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.Save));
            ((ArrayList)navigatorBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.Cancel));
        }

        public override string ToString()
        {
            // Produces "Navigator (Visible)" or "Navigator (Hidden)".
            return "Navigator ("
                + (this.Visible ? "Visible)" : "Hidden)");
        }

        public NavigatorBar()
        {
        }
    }

    public class PagerBar 
        : ButtonBar 
    {
        public PagerBar()
        {
        }

        /// <summary>
        /// Appends five paging items in order: previous page, next page, page indexes, go-to-page
        /// and select-page. Existing items are kept, so repeated calls duplicate them.
        /// </summary>
        public static void AddDefaultPagerBarButtons(PagerBar pagerBar)
        {
            ((ArrayList)pagerBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MovePrevPage));
            ((ArrayList)pagerBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.MoveNextPage));
            ((ArrayList)pagerBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.PageIndexes));
            ((ArrayList)pagerBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.GoToPage));
            ((ArrayList)pagerBar.BarItems).Add(new ButtonBarItem(ButtonBarItemType.SelectPage));
        }

        public override string ToString()
        {
            // Produces "Pager (Visible)" or "Pager (Hidden)".
            return "Pager (" + (this.Visible ? "Visible)" : "Hidden)");
        }
    }
}
