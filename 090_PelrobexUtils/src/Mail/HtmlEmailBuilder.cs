using System;
using System.Linq;
using System.Text;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This class provides a couple of helper methods to compose and format email HTML.
    /// </summary>
    public class HtmlEmailBuilder
    {
        private StringBuilder emailBody = new StringBuilder();

        /// <summary>
        /// Format the given text with the given css class.
        /// </summary>
        /// <param name="text">The text to format.</param>
        /// <param name="cssClass">The css class to use.</param>
        /// <returns>A string containing the formatted text.</returns>
        public static string FormatText(string text, string cssClass)
        {
            // A fresh builder is used, so the result holds only this text.
            HtmlEmailBuilder emailBuilder = new Mail.HtmlEmailBuilder();
            emailBuilder.AddText(text, cssClass);
            return emailBuilder.ToString();
        }

        /// <summary>
        /// Composes a message for the email HTML. The text is assumed to be line delimited by carriage returns and then 
        /// wrapped with HTML paragraph elements.
        /// </summary>
        /// <param name="text">The text to compose into the message.</param>
        /// <param name="cssClass">The css class to use.</param>
        /// <returns></returns>
        public void AddText(string text, string cssClass)
        {
            // Splits only on '\r', so "a\r\nb" gives "<p>a</p><p>\nb</p>". Entries between
            // consecutive '\r' are dropped. Text and class are inserted as given.
            string[] lines = text.Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            for (int loop = 0; loop < lines.Length; loop++)
            {
                string html = "<p class=\"" + cssClass + "\">" + lines[loop] + "</p>";
                emailBody.Append(html);
            }
        }

        /// <summary>
        /// Resets the email body. 
        /// </summary>
        public void Clear()
        {
            // AddText only appends, so Clear is needed to start a new body.
            emailBody = new StringBuilder();
        }

        /// <summary>
        /// Gets a string representation of the email body.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return emailBody.ToString();
        }
    }
}
