/*
 * Builds the markup for the HTTP listener endpoint setup control. The output is a fixed block of
 * client-side templates and a placeholder div, followed by a hidden field and a hidden button.
 * FrameworkInitialize runs the base initialization first, then BuildControlTree adds the children
 * in render order: literal, hidden field, a newline literal, then the button. Each builder stores
 * its control in the inherited HttpListenerEndpointIdHidden or HttpListenerEndpointIdButton member
 * before returning it, so base-class code such as the AssignWebUsers click handler can work with
 * the same instances.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ASP
{
    public class setup_httplistenerendpoint_ascx : Pelrobex.IManWebUI.Setup.HttpListenerEndpointSetup
    {
        /// <summary>
        /// Records the app-relative virtual path of the markup that this control class corresponds
        /// to.
        /// </summary>
        public setup_httplistenerendpoint_ascx()
        {
            AppRelativeVirtualPath = "~/Setup/HttpListenerEndpoint.ascx";
        }

        /// <summary>
        /// Base initialization runs before any child is added, so the control tree is built once
        /// per instance, after the base setup.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            BuildControlTree();
        }

        private void BuildControlTree()
        {
            IParserAccessor parser = this;
            // The literal holds two script blocks of type text/x-template and the empty
            // HttpListenerEndpointPlaceHolder div. The server does not evaluate the ${...}
            // placeholders inside them. HttpMethodTpl maps HttpMethod 1, 2, 4 and 6 to Get, Post,
            // Put and Post/Put, where 6 is 2 + 4. In HttpListenerEndpointTpl, inputs wrapped in
            // ${if(isAdd)} render an empty value when adding and the stored value when editing.
            // Inputs without a value attribute, such as SecondRoute or Trace, always start empty.
            parser.AddParsedSubObject(new LiteralControl("\r\n\r\n<script id=\"HttpMethodTpl\" type=\"text/x-template\">\r\n${if(HttpMethod===1)} Get ${/if}\r\n${if(HttpMethod===2)} Post ${/if}\r\n${if(HttpMethod===4)} Put ${/if}\r\n${if(HttpMethod===6)} Post/Put ${/if}\r\n</script>\r\n\r\n<script id=\"HttpListenerEndpointTpl\" type=\"text/x-template\">\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"HttpListenerEndpointId\">Endpoint Id</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"HttpListenerEndpointId\" name=\"HttpListenerEndpointId\" value=\"${if(isAdd)}${else}${HttpListenerEndpointId}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"Description\">Description</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"Description\" name=\"Description\" value=\"${if(isAdd)}${else}${Description}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"HttpMethod\">Http Method</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"HttpMethod\" name=\"HttpMethod\" value=\"${if(isAdd)}${else}${HttpMethod}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"FirstRoutePlaceHolder\" for=\"Route\">Route</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"Route\" name=\"Route\" value=\"${if(isAdd)}${else}${Route}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"SecondRoutePlaceHolder\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"SecondRoute\">Put Route</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"SecondRoute\" name=\"SecondRoute\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"AllowAnonymous\">Allow Anonymous Requests</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"AllowAnonymous\" name=\"AllowAnonymous\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"CustomPropertySetId\">Custom Property Set</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"CustomPropertySetId\" name=\"CustomPropertySetId\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"RequestTimeout\">Request Timeout</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"RequestTimeout\" name=\"RequestTimeout\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"ResultHttpStatusCode\">Result Status Code</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"ResultHttpStatusCode\" name=\"ResultHttpStatusCode\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"ErrorMessagePath\">Error Message Path</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"ErrorMessagePath\" name=\"ErrorMessagePath\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"HttpThrottleType\">Request Throttling</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"HttpThrottleType\" name=\"HttpThrottleType\" value=\"${if(isAdd)}${else}${HttpThrottleType}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"RequestPerSecondPlaceHolder\">\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"RequestPerSecond\">Throttling Request Per Second</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"RequestPerSecond\" name=\"RequestPerSecond\" value=\"${if(isAdd)}${else}${RequestPerSecond}${/if}\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n<div>\r\n    <div class=\"form-group col-md-12\">\r\n        <br>\r\n        <div class=\"form-group\">\r\n            <label class=\"\" for=\"Trace\">Trace</label>\r\n            <span class=\"e-float-line\"></span>\r\n            <input id=\"Trace\" name=\"Trace\" />\r\n        </div>\r\n    </div>\r\n</div>\r\n</script>\r\n\r\n<h3>WebAPI Endpoints</h3>\r\n<div id=\"HttpListenerEndpointPlaceHolder\"></div>\r\n\r\n"));
            // The hidden field must be added after the literal and before the button so that the
            // rendered order matches the markup.
            parser.AddParsedSubObject(BuildEndpointIdHidden());
            parser.AddParsedSubObject(new LiteralControl("\r\n"));
            parser.AddParsedSubObject(BuildEndpointIdButton());
        }

        /// <summary>
        /// Creates the hidden field and publishes it through the inherited member before setting
        /// its properties. Static ClientIDMode keeps the rendered id exactly
        /// "HttpListenerEndpointIdHidden", with no naming-container prefix.
        /// </summary>
        private HiddenField BuildEndpointIdHidden()
        {
            HiddenField hidden = new HiddenField();
            HttpListenerEndpointIdHidden = hidden;
            hidden.ID = "HttpListenerEndpointIdHidden";
            hidden.ClientIDMode = ClientIDMode.Static;
            return hidden;
        }

        /// <summary>
        /// Creates a button that the "hidden" CSS class keeps out of view. A postback from it
        /// raises Click, which is wired to the inherited AssignWebUsers handler.
        /// </summary>
        private Button BuildEndpointIdButton()
        {
            Button button = new Button();
            HttpListenerEndpointIdButton = button;
            // The skin is applied first, so the CssClass, ID and ClientIDMode set after it take
            // precedence over any skin values.
            button.ApplyStyleSheetSkin(Page);
            button.CssClass = "hidden";
            button.ID = "HttpListenerEndpointIdButton";
            // Static mode makes the rendered id the literal "HttpListenerEndpointIdButton", so
            // markup can address the button by that exact id.
            button.ClientIDMode = ClientIDMode.Static;
            button.Click += AssignWebUsers;
            return button;
        }
    }
}
