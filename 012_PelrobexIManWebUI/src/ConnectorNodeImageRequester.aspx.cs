/*
 * Serves a connector's icon as a PNG over HTTP, with session state available. The assm parameter
 * picks a connector by shortened assembly name from the loaded connector set for the current
 * user's culture. The rdr parameter chooses between that connector's reader bitmap and its
 * connector bitmap. Any failure, including no matching connector, answers with an SVG placeholder
 * icon instead.
 */
using Pelrobex.Utils;
using Pelrobex.Membership;
using Pelrobex.Utils.Xml;
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.UI;
using Pelrobex.IManWebUI.Design;

namespace Pelrobex.IManWebUI
{
    public class ConnectorNodeImageRequester : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            ProcessImageRequest(context);
        }

        public bool IsReusable
        {
            // False makes ASP.NET create a new handler for each request.
            get { return false; }
        }

        private void ProcessImageRequest(HttpContext context)
        {
            try
            {
                var queryString = context.Request.Params;

                // A missing rdr converts to false, so the connector bitmap is the default. Text
                // other than true or false throws and ends in the placeholder icon.
                var isReader = Convert.ToBoolean(queryString["rdr"]);
                var type = queryString["assm"];

                var connectorFactory = HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(MembershipHelper.CurrentUserCulture().Name);
                // FirstOrDefault yields null when nothing matches, so the bitmap access below
                // throws and the catch serves the placeholder.
                var connector = connectorFactory.Connectors.FirstOrDefault(i => i.ShortenedAssemblyName == type);

                var bmp = (isReader) ? connector.ReaderBitMap : connector.ConnectorBitMap;

                var ms = new MemoryStream();
                bmp.Save(ms, ImageFormat.Png);
                var bytes = ms.ToArray();

                context.Response.ContentType = "image/png";
                context.Response.BinaryWrite(bytes);
                context.Response.Flush();
            }
            catch (Exception)
            {
                context.Response.ContentType = "image/svg+xml";
                context.Response.Write(PaletteModel.UnknownIcon());
                context.Response.Flush();
            }
            context.Response.Flush();
        }
    }
}
