/*
 * Design-time designer for a container control that shows no frame caption and an empty frame
 * style, and lets the design surface scroll its content through a CSS overflow rule.
 */
using System.Collections;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class TableScrollerDesigner : ContainerControlDesigner
    {
        public override Style FrameStyle
        {
            get
            {
                return new Style();
            }
        }

        public override string FrameCaption
        {
            get
            {
                return string.Empty;
            }
        }

        protected override void AddDesignTimeCssAttributes(IDictionary styleAttributes)
        {
            // This entry is added before the base implementation adds its own attributes to the
            // same dictionary.
            styleAttributes["overflow"] = "auto";

            base.AddDesignTimeCssAttributes(styleAttributes);
        }
    }
}
