/*
 * Builds a user control that offers every available text encoding in a drop-down, shows the code
 * pages detected in a byte sample, and gives client script the web names of the encodings that
 * carry a byte order mark. The list of encodings is built lazily once per control instance, and
 * the "Auto Detect" entry is added only if IsReader is already true at that point.
 * GetEncodingMethod and GetWritePreamble read the user's choice back after a postback, and a BOM
 * is requested only for encodings in that BOM list.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Pelrobex.Globalisation;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI
{
    public class EncodingMethod : System.Web.UI.UserControl
    {
        /// <summary>
        /// Name of the client-side array declared in Page_PreRender, which holds the web names of
        /// the encodings that carry a BOM.
        /// </summary>
        protected const string ENCODINGS_WITH_BOMS_CLIENT_ARRAY_ID = "encodingsWithBOM";

        /// <summary>
        /// Built on first use by CacheEncodingMethods and kept for the rest of the request.
        /// </summary>
        private ListItemCollection _encodingMethods;

        protected DropDownList EncodingMethodDD;
        protected HtmlTable fieldtable;
        protected CheckBox WriteBOMChkBox;
        protected Label DetectedEncLabel;

        public bool WriteBOM { protected get; set; }

        public string EncodeMethod { protected get; set; }

        public bool IsReader {get;set;}

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                DataBind();
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            var encodings = EncodingTools.EncodingsWithBOM().ToArray();
            var lastEncodingIndex = encodings.GetUpperBound(0);
            var encodingsclientArray = string.Empty;
            // Builds a quoted, comma-separated list; for two BOM encodings with web names utf-8
            // and utf-16 the result is 'utf-8', 'utf-16'. With no such encodings the upper bound
            // is -1, the loop does not run, and the string stays empty.
            for (int index = 0; index <= lastEncodingIndex; ++index)
            {
                encodingsclientArray += "'" + encodings[index].WebName + "'";

                // No end commer required
                if (lastEncodingIndex != index)
                {
                    encodingsclientArray += ", ";
                }
            }

            // Runs on every request, including partial postbacks, so the array is declared each
            // time the page renders.
            ScriptManager.RegisterArrayDeclaration(Page, ENCODINGS_WITH_BOMS_CLIENT_ARRAY_ID, encodingsclientArray);
        }

        public void DetectEncodingMethod(byte[] text)
        {
            var encodings = string.Empty;
            try
            {
                // Each detected code page is written on its own line, so the label shows HTML line
                // breaks rather than a single text value.
                var detectedEncodings = EncodingTools.DetectInputCodepages(text, 3);

                for (int detEncIndex = 0; detEncIndex<= detectedEncodings.GetUpperBound(0); ++detEncIndex)
                {
                    encodings += detectedEncodings[detEncIndex] + "<br />";
                }
            }
            catch (Exception exc)
            {
                // The error text replaces any code pages gathered before the failure.
                encodings = string.Format("An error occurred whilst detecting the encoding method.<br />Error - {0}", exc.Message);
            }
            DetectedEncLabel.Text = encodings;
        }

        public string GetEncodingMethod()
        {
            return EncodingMethodDD.SelectedValue;
        }

        public bool GetWritePreamble()
        {
            string encodingMethod = GetEncodingMethod();
            // The checkbox value is used only when the selected web name matches an encoding that
            // has a BOM; any other selection, including the auto-detect value, returns false.
            for (int loop = 0; loop <= EncodingTools.EncodingsWithBOM().ToArray().GetUpperBound(0); ++loop)
            {
                if (EncodingTools.EncodingsWithBOM().ToArray()[loop].WebName == encodingMethod)
                {
                    return WriteBOMChkBox.Checked;
                }
            }
            return false;
        }

        protected int GetSelectedEncodingIndex()
        {
            CacheEncodingMethods();
            // FindByValue yields null when EncodeMethod matches no item, and IndexOf then gives
            // -1.
            return _encodingMethods.IndexOf(_encodingMethods.FindByValue(EncodeMethod));
         }

        protected ListItemCollection EncodingMethods()
        {
            CacheEncodingMethods();
            return _encodingMethods;
        }

        private void CacheEncodingMethods()
        {
            // The list is built only once, so changing IsReader after the first call does not add
            // or remove the auto-detect entry.
            if (_encodingMethods == null)
            {
                _encodingMethods = new ListItemCollection();
                Encoding[] encodings = EncodingTools.GetAllEncodings().ToArray();
                for (int loop = 0; loop <= encodings.GetUpperBound(0); ++loop)
                {
                    Encoding encoding = encodings[loop];
                    // Each item shows the display name followed by the web name in brackets, and
                    // uses the web name as its value.
                    _encodingMethods.Add(new ListItem(encoding.EncodingName + " (" + encoding.WebName + ")", (encodings [loop]).WebName));
                }
                if (IsReader)
                {
                    // Inserting the item at position 0 makes it the first choice and moves every
                    // encoding's index up by one.
                    _encodingMethods.Insert(0, new ListItem("Auto Detect", GlobalResources.CHARSET_AUTO_DETECT_CHARSET_NAME));
                }
            }
        }

        private bool SetDropDownValue(DropDownList dd, string value)
        {
            for (int index = 0; index < dd.Items.Count; index++)
            {
                if (dd.Items[index].Value == value)
                {
                    dd.SelectedIndex = index;
                    return true;
                }
            }
            return false;
        }
    }
}
