/*
 * Wraps the base designer's inner-HTML persistence so the shared DesignerPersistance.IsPersisting
 * flag reads true for the whole of that call.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using Syncfusion.Design;
using Syncfusion.Web.UI;
using Syncfusion.Web.UI.WebControls;

namespace Syncfusion.Web.Design.UI
{
    public abstract class ShouldSerializeCheckingControlDesigner : TemplatedControlDesigner
    {

        [Obsolete]
        public override string GetPersistInnerHtml()
        {
            bool bOld = DesignerPersistance.IsPersisting;

            try
            {
                DesignerPersistance.IsPersisting = true;
                return base.GetPersistInnerHtml();
            }
            finally
            {
                // Restores the saved value rather than false, so nested calls keep the outer
                // caller's setting, and the finally block resets the flag even when the base call
                // throws.
                DesignerPersistance.IsPersisting = bOld;
            }
        }
    }
}
