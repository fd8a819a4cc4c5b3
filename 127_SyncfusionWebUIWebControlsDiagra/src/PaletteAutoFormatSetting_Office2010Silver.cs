using System.Web;
using System.Web.SessionState;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Syncfusion.Windows.Forms.Diagram;
using System.Web.UI;
using Syncfusion.Diagram.Base;
using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Class represents PaletteGroupBar autoformat Office2010Silver setting.
    /// </summary>
    internal class PaletteAutoFormatSetting_Office2010Silver : PaletteAutoFormatSettingBase
    {
        // css class
        /// <summary>
        /// When override in derived class must return root css class name 
        /// to be added to root table with control content.
        /// Cannot be a null or empty string.
        /// </summary>
        private const string c_sControlRootCSSClass = "groupBarRootCSSClassOffice2010Silver";

        // positioning
        /// <summary>
        /// When override in derived class must return default left margin for inner Expand panels.
        /// Negative numbers allowed.
        /// <example>
        ///  public override int DefaultLeftMargin
        ///        {
        ///            set{code here}
        ///            get {return -5;}
        ///        }
        /// </example>
        /// </summary>
        private int c_nDefaultLeftMargin = 0;

        /// <summary>
        /// When override in derived class must return left and right margins 
        /// to be added between root panel and child panel.
        /// Negative numbers allowed.
        /// <example>
        ///  public override int DefaultLeftMargin
        ///        {
        ///            set{code here}
        ///            get {return -5;}
        ///        }
        /// </example>
        /// </summary>
        private int c_nRootPanelMargin = 0;

        // css class
        /// <summary>
        /// When override in derived class must return top item height.
        /// Cannot be less or equal zero.
        /// <example>
        ///  public override int TopItemHeight
        ///        {
        ///            set{code here}
        ///            get {return 20;}
        ///        }
        /// </example>
        /// </summary>
        private int c_nTopItemHeight = 32;


        /// <summary>
        /// Constructor with IAutoFormat host.
        /// </summary>
        /// <param name="iHost">
        /// The IAutoFormat host.
        /// </param>
        public PaletteAutoFormatSetting_Office2010Silver(IAutoFormat iHost)
            : base(iHost)
        {
        }

        /// <summary>
        /// When override in derived class must return root css class name 
        /// to be added to root table with control content.
        /// Cannot be a null or empty string.
        /// </summary>
        public override string ControlRootCssClass
        {
            // The class name is a fixed constant, so it always meets the base rule of being
            // neither null nor empty.
            get
            {
                // This name is the hook that ties the root table to the Office2010Silver look;
                // renaming it breaks that tie.
                return c_sControlRootCSSClass;
            }
        }

        /// <summary>
        /// Returns default left margin for inner Expand panels.
        /// Negative numbers allowed.
        /// </summary>
        public override int DefaultLeftMargin
        {
            get
            {
                // Zero leaves inner Expand panels unshifted. The field is never reassigned, so the
                // value is fixed for this theme.
                return c_nDefaultLeftMargin;
            }
        }

        /// <summary>
        /// Returns left and right margins 
        /// to be added between root panel and child panel.
        /// Negative numbers allowed.
        /// </summary>
        public override int RootPanelMargin
        {
            get
            {
                // Zero adds no space between the root panel and its child panels.
                return c_nRootPanelMargin;
            }
        }

        /// <summary>
        /// Return top item height.
        /// Cannot be less or equal zero.
        /// </summary>
        public override int TopItemHeight
        {
            get
            {
                // 32 keeps the height above zero, as the base rule requires; this theme uses a
                // taller top item than Office2007LunaBlue, which uses 18.
                return c_nTopItemHeight;
            }
        }

        /// <summary>
        /// Returns true.
        /// </summary>
        /// <returns>
        /// true.
        /// </returns>
        internal override bool NeedToCreateRootLook()
        {
            // This theme always asks for the root look to be created.
            return true;
        }

    }
}
