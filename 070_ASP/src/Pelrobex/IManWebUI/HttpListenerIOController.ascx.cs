/*
 * Builds by hand the control tree that markup parsing would give: a paragraph with the fixed text
 * "WebAPI - " followed by WebApILabel, whose text the rest of the class can set.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Pelrobex.IManWebUI
{
    public partial class HttpListenerIOController : ControlBase
    {  
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();

            WebApILabel = new Label();
            WebApILabel.ApplyStyleSheetSkin(Page);
            WebApILabel.ID = "WebApILabel";

            // Children render in the order they are added here.
            IParserAccessor parser = this;
            parser.AddParsedSubObject(new LiteralControl("\r\n\r\n<p>\r\n    WebAPI - "));
            parser.AddParsedSubObject(WebApILabel);
            parser.AddParsedSubObject(new LiteralControl("\r\n</p>"));
        }
    }
}
