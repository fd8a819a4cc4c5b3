/*
 * Works out the size for pop-up browser windows from the screen resolution held in session, and
 * reads the session's zoom factor. WindowSize scales the resolution down, and
 * GenerateWindowSizeForNewWindow turns that size into a window-features string.
 */
using System;
using System.Drawing;
using Pelrobex.Utils;


namespace Pelrobex.IManWebUI
{
    internal class BrowserWindowUtil
    {
        private static string NEW_WINDOW_HTML = "height={0},width={1}";

        public static System.Drawing.Point WindowSize
        {
            get
            {
                int screenWidth = 0;
                int screenHeight = 0;
                // Width keeps 97% and height 92% of the screen. With no session value the base is
                // 1024x768, which gives 993 by 707 after Convert.ToInt32 rounds.
                double widthAdj = 0.97;
                double heightAdj = 0.92;
                //defaults
                screenWidth = Convert.ToInt32(1024 * widthAdj);
                screenHeight = Convert.ToInt32(768 * heightAdj);
                object screenRes = HttpSessionHelper.GetSessionVariable(Pelrobex.IManWebUI.Resources.IManAdmin.SESS_VAR_SCREEN_RES);
                if (screenRes != null)
                {
                    string res = screenRes.ToString();
                    // The session value is read as width, 'x', height. For "1280x1024" the result
                    // is 1242 by 942. A value with no 'x' makes Substring throw, and non-numeric
                    // parts make Convert throw.
                    screenWidth = Convert.ToInt32(Convert.ToInt32(res.Substring(0, res.IndexOf('x'))) * widthAdj);
                    screenHeight = Convert.ToInt32(Convert.ToInt32(res.Substring(res.IndexOf('x') + 1)) * heightAdj);
                }
                // X carries the width and Y the height.
                return new System.Drawing.Point(screenWidth, screenHeight);
            }
        }

        public static float Zoom
        {
            get
            {
                object zoom = HttpSessionHelper.GetSessionVariable(Pelrobex.IManWebUI.Resources.IManAdmin.SESS_VAR_SCREEN_ZOOM);
                if (zoom == null)
                {
                    return 1.0F;
                }
                // With no zoom stored the factor is 1.0; otherwise the stored object is converted
                // to float.
                return Converter.ConvertTo<float>(zoom);
            }
        }
        public static string GenerateWindowSizeForNewWindow()
        {
            Point pt = WindowSize;
            // Height comes first, so the 1280x1024 case gives "height=942,width=1242".
            return string.Format(NEW_WINDOW_HTML, pt.Y, pt.X);
        }
    }
}
