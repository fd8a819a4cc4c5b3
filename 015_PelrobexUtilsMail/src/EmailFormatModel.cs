/*
 * Constant names and HTML fragments for composing HTML mail: section names, CSS class names for
 * the table header, odd rows and caption, and spacing and line-break markup.
 */
namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Strings used to format an html email.
    /// </summary>
    public class EmailFormatModel
    {
        public const string EMAIL_HTML_HEADER = "header";
        public const string EMAIL_HTML_BODY = "body";

        public const string EMAIL_HTML_CSS_TBL_HDR = "hdr";
        public const string EMAIL_HTML_CSS_TBL_ODD_ROW = "odd";
        public const string EMAIL_HTML_CSS_TBL_CAPTION = "caption";


        public const string EMAIL_HTML_DBL_SPACE = @"  ";
        public const string EMAIL_HTML_DBL_NBSP = @"&nbsp;&nbsp;";

        /// <summary>
        /// Opens a class attribute, including its first quote, so the class name and closing quote
        /// must follow.
        /// </summary>
        public const string EMAIL_HTML_CLASS = @"class=""";
        public const string EMAIL_HTML_NEWLINE = "<br>";
        public const string EMAIL_HTML_NBSP = @"&nbsp;";
    }
}
