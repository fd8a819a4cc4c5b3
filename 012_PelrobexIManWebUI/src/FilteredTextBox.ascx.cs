/*
 * Wraps a text box in a user control and, on every load, registers a jQuery alphanumeric plug-in
 * and a startup script that applies it to every element with the filtertb class. Assigned Text and
 * MaxLength values are stored in fields that GetText and GetMaxLength return, while the getters
 * read the live text box.
 */
using System;
using System.Web.UI;

namespace Pelrobex.IManWebUI
{
	public class FilteredTextBox : System.Web.UI.UserControl
	{
        private const string JQUERY_PLUGIN_SCRIPT = "jscript/jquery.alphanumeric.js";
        private const string JQUERY_SELECTOR_JSCRIPT = "$('.filtertb').alphanumeric();";

        private int _maxLength;
        private string _text;

        protected System.Web.UI.WebControls.TextBox TextBox;

        /// <summary>
        /// Reads the current box contents, but an assigned value is held in _text and only GetText
        /// returns it.
        /// </summary>
        public string Text
        {
            get { return TextBox.Text; }
            set { _text = value;}
        }

        public int MaxLength
        {
            get { return TextBox.MaxLength; }
            set { _maxLength = value;}
        }

        /// <summary>
        /// The fixed keys let the include and the startup script be registered once per page, even
        /// if the page holds several of these controls.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Register the jQuery plug-in script. 
            ScriptManager.RegisterClientScriptInclude(
                Page, typeof(Page), "jqueryalpha", JQUERY_PLUGIN_SCRIPT);

            // Initialize 
            ScriptManager.RegisterStartupScript(
                Page, typeof(Page), "initFld", JQUERY_SELECTOR_JSCRIPT, true);
        }

        /// <summary>
        /// Appends to the existing classes, so earlier classes are kept; calling it twice adds the
        /// class twice.
        /// </summary>
        public void SetCssClass(string cssClass)
        {
            TextBox.CssClass += " " + cssClass;
        }

        protected int GetMaxLength()
        {
            return _maxLength;
        }

        protected string GetText()
        {
            return _text;
        }
	}
}
