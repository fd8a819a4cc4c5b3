/*
 * Holds the per-style layout and CSS values for the palette group bar. A base class supplies
 * defaults, and one subclass per style overrides the root CSS class, spacing, margins, item height
 * and the root-look flag. PaletteAutoFormatImpl creates one of these subclasses from the control's
 * AutoFormat, and callers read the values through the base class's virtual members, so any member
 * a style does not override falls back to the base value. Several members read the host control
 * itself and so require the host to be a PaletteGroupBar.
 */
using System.Resources;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

using Syncfusion.Web.UI;
using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Each virtual member here gives the value a style gets unless its subclass overrides it.
    /// </summary>
    internal class PaletteAutoFormatSettingBase : CommonAutoFormatBase
    {
        /// <summary>
        /// Returned by ScrollingEnabled, which none of the style classes below overrides, so every
        /// style reports scrolling as enabled.
        /// </summary>
        public const bool c_bScrollingEnabled = true;

        public PaletteAutoFormatSettingBase(IAutoFormat iHost) : base(iHost)
        {
        }

        /// <summary>
        /// Null when the host is not a PaletteGroupBar; DefaultTopItemSpacing and Width dereference
        /// it and would then throw NullReferenceException.
        /// </summary>
        public PaletteGroupBar PaletteGroupBar
        {
            get { return AutoFormatControl as PaletteGroupBar; }
        }

        /// <summary>
        /// Root CSS class for any style that does not override it, such as
        /// PaletteAutoFormatSetting_Default.
        /// </summary>
        public override  string ControlRootCssClass
        {
            get { return "paletteGroupBarRootCSSClass"; }
        }

        /// <summary>
        /// None of the style classes below overrides this, so all styles share this panel class.
        /// </summary>
        public virtual string ControlRootPanelCSSClass
        {
            get { return "ControlRootPanelCSSClass"; }
        }

        /// <summary>
        /// Read from the live control rather than fixed. The Gold Solid, Silver Solid, Office2000,
        /// Office2007 and Office2010 styles do not override it and so follow the control's spacing,
        /// while the XP, Lucent Blue and Windows Classic styles fix it at 10. For example, with the
        /// control's spacing at 5, Gold Solid reports 5 and BlueXP still reports 10.
        /// </summary>
        public virtual int DefaultTopItemSpacing
        {
            get { return PaletteGroupBar.DefaultTopItemSpacing; }
        }

        /// <summary>
        /// Zero here; the XP and Windows Classic styles use 17, Lucent Blue uses 10, and the solid
        /// and Office styles restate 0.
        /// </summary>
        public virtual int DefaultLeftMargin
        {
            get { return 0; }
        }
        
        /// <summary>
        /// Zero here; the XP, Lucent Blue and Windows Classic styles use 10.
        /// </summary>
        public virtual int RootPanelMargin
        {
            get { return 0; }
        }

        /// <summary>
        /// 22 here, but every named style below overrides it: 23 for most, 20 for Office2000 and 32
        /// for the Office2007 and Office2010 styles, so only PaletteAutoFormatSetting_Default
        /// reports 22.
        /// </summary>
        public virtual int TopItemHeight
        {
            get { return 22; }
        }

        /// <summary>
        /// Passes the control's Width through unchanged; no style alters it.
        /// </summary>
        public virtual System.Web.UI.WebControls.Unit Width
        {
            get { return PaletteGroupBar.Width; }
        }

        public virtual bool ScrollingEnabled
        {
            get { return c_bScrollingEnabled; }
        }

        /// <summary>
        /// Like the root panel class, shared by all styles because none overrides it.
        /// </summary>
        public virtual string ControlSubPanelCSSClass
        {
            get { return "ControlSubPanelCSSClass"; }
        }
        
        /// <summary>
        /// True here and in every named style; only PaletteAutoFormatSetting_Default returns false.
        /// Being internal, it can be queried or overridden only within this assembly.
        /// </summary>
        internal virtual bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Keeps every base value and turns off only NeedToCreateRootLook.
    /// </summary>
    internal class PaletteAutoFormatSetting_Default : PaletteAutoFormatSettingBase
    {
        public PaletteAutoFormatSetting_Default(IAutoFormat iHost)
            : base(iHost)
        {
        }

        internal override bool NeedToCreateRootLook()
        {
            return false;
        }
    }

    /// <summary>
    /// WindowsXP Blue style: spacing 10, left margin 17, root panel margin 10, item height 23.
    /// </summary>
    internal class PaletteAutoFormatSetting_BlueXP : PaletteAutoFormatSettingBase
    {
        /// <summary>
        /// These are ordinary instance fields, not constants; each settings object holds its own
        /// copy, and the overrides below return them unchanged.
        /// </summary>
        private string c_sControlRootCSSClass = "paletteGroupBarRootCSSClassBlueXP";
        private int c_nDefaultTopItemSpacing = 10;
        private int c_nDefaultLeftMargin = 17;
        private int c_nRootPanelMargin = 10;
        private int c_nTopItemHeight = 23;

        public PaletteAutoFormatSetting_BlueXP(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override int DefaultTopItemSpacing
        {
            get { return c_nDefaultTopItemSpacing; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }

        /// <summary>
        /// The only value that differs among the three XP styles.
        /// </summary>
        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        /// <summary>
        /// Restates the base value true.
        /// </summary>
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Same numbers as the BlueXP style; only the root CSS class differs.
    /// </summary>
    internal class PaletteAutoFormatSetting_OliverXP : PaletteAutoFormatSettingBase
    {
        private string c_sControlRootCSSClass = "paletteGroupBarRootCSSClassOliverXP";
        private int c_nDefaultTopItemSpacing = 10;
        private int c_nDefaultLeftMargin = 17;
        private int c_nRootPanelMargin = 10;
        private int c_nTopItemHeight = 23;

        public PaletteAutoFormatSetting_OliverXP(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override int DefaultTopItemSpacing
        {
            get { return c_nDefaultTopItemSpacing; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Also matches BlueXP apart from the root CSS class.
    /// </summary>
    internal class PaletteAutoFormatSetting_SilverXP : PaletteAutoFormatSettingBase
    {
        private string c_sControlRootCSSClass = "paletteGroupBarRootCSSClassSilverXP";
        private int c_nDefaultTopItemSpacing = 10;
        private int c_nDefaultLeftMargin = 17;
        private int c_nRootPanelMargin = 10;
        private int c_nTopItemHeight = 23;

        public PaletteAutoFormatSetting_SilverXP(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override int DefaultTopItemSpacing
        {
            get { return c_nDefaultTopItemSpacing; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Gold Solid does not override DefaultTopItemSpacing or the panel classes, so its item spacing
    /// comes from the control through the base class; its margins are 0 and its item height is 23.
    /// </summary>
    internal class PaletteAutoFormatSetting_GoldSolid : PaletteAutoFormatSettingBase
    {
        /// <summary>
        /// Both margins equal the base defaults of 0, so these overrides return what the base class
        /// would.
        /// </summary>
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private string c_sControlRootCSSClass = "groupBarRootGoldSolid";
        private int c_nTopItemHeight = 23;

        public PaletteAutoFormatSetting_GoldSolid(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }
        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Uses the Gold Solid values with its own root CSS class.
    /// </summary>
    internal class PaletteAutoFormatSetting_SilverSolid : PaletteAutoFormatSettingBase
    {
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private string c_sControlRootCSSClass = "groupBarRootSilverSolid";
        private int c_nTopItemHeight = 23;

        public PaletteAutoFormatSetting_SilverSolid(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }
        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }
        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Office2000 has the shortest item height of the styles, 20, with zero margins and spacing
    /// taken from the control.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2000 : PaletteAutoFormatSettingBase
    {
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2000";
        private int c_nTopItemHeight = 20;
        public PaletteAutoFormatSetting_Office2000(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Lucent Blue is the only style with a left margin of 10 rather than 17 or 0; its spacing and
    /// root panel margin are 10 and its item height is 23.
    /// </summary>
    internal class PaletteAutoFormatSetting_LucentBlue : PaletteAutoFormatSettingBase
    {
        private int c_nDefaultTopItemSpacing = 10;
        private int c_nDefaultLeftMargin = 10;
        private int c_nRootPanelMargin = 10;
        private int c_nTopItemHeight = 23;
        private string c_sControlRootCSSClass = "groupBarRootCSSClassLucentBlue";

        public PaletteAutoFormatSetting_LucentBlue(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultTopItemSpacing
        {
            get { return c_nDefaultTopItemSpacing; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Windows Classic uses the same numbers as the XP styles under a different root CSS class.
    /// </summary>
    internal class PaletteAutoFormatSetting_WindowsClassic : PaletteAutoFormatSettingBase
    {
        private int c_nDefaultTopItemSpacing = 10;
        private int c_nDefaultLeftMargin = 17;
        private int c_nRootPanelMargin = 10;
        private int c_nTopItemHeight = 23;
        private string c_sControlRootCSSClass = "groupBarRootCSSClassWindowsClassic";

        public PaletteAutoFormatSetting_WindowsClassic(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultTopItemSpacing
        {
            get { return c_nDefaultTopItemSpacing; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Office2007 Blue: zero margins, item height 32, and spacing taken from the control.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2007Blue : PaletteAutoFormatSettingBase
    {
        /// <summary>
        /// Declared const here, whereas the earlier styles keep their class name in an instance
        /// field.
        /// </summary>
        private const string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2007Blue";
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private int c_nTopItemHeight = 32;

        public PaletteAutoFormatSetting_Office2007Blue(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }
    /// <summary>
    /// Same values as Office2007 Blue apart from the root CSS class.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2007Black : PaletteAutoFormatSettingBase
    {
        private const string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2007Black";
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private int c_nTopItemHeight = 32;


        public PaletteAutoFormatSetting_Office2007Black(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Same layout as the other Office2007 styles; only the root CSS class changes.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2007Silver : PaletteAutoFormatSettingBase
    {
        private const string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2007Silver";
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private int c_nTopItemHeight = 32;

        public PaletteAutoFormatSetting_Office2007Silver(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// The Office2010 styles repeat the Office2007 numbers: margins 0, item height 32, and spacing
    /// taken from the control.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2010Blue : PaletteAutoFormatSettingBase
    {
        private const string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2010Blue";
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private int c_nTopItemHeight = 32;

        public PaletteAutoFormatSetting_Office2010Blue(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

    /// <summary>
    /// Office2010 Black matches Office2010 Blue except for its root CSS class.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2010Black : PaletteAutoFormatSettingBase
    {
        private const string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2010Black";
        private int c_nDefaultLeftMargin = 0;
        private int c_nRootPanelMargin = 0;
        private int c_nTopItemHeight = 32;

        public PaletteAutoFormatSetting_Office2010Black(IAutoFormat iHost)
            : base(iHost)
        {
        }

        public override string ControlRootCssClass
        {
            get { return c_sControlRootCSSClass; }
        }

        public override int DefaultLeftMargin
        {
            get { return c_nDefaultLeftMargin; }
        }

        public override int RootPanelMargin
        {
            get { return c_nRootPanelMargin; }
        }

        public override int TopItemHeight
        {
            get { return c_nTopItemHeight; }
        }
        /// <summary>
        /// Like every named style, keeps the root look on.
        /// </summary>
        internal override bool NeedToCreateRootLook()
        {
            return true;
        }
    }

}
