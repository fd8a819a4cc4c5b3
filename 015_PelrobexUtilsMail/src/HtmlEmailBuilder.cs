/*
 * Accumulates HTML paragraphs in a StringBuilder; the static FormatText builds the paragraphs for
 * one text in a single call.
 */
using System.Text;

namespace Pelrobex.Utils.Mail
{
    public class HtmlEmailBuilder
    {
        StringBuilder emailBody = new StringBuilder();
        public static string FormatText(string text, string cssClass)
        {
            var builder = new HtmlEmailBuilder();
            builder.AddText(text, cssClass);
            return builder.ToString();
        }

        public void AddText(string text, string cssClass)
        {
            // Each non-empty segment between '\r' characters becomes one <p> with the given class,
            // so "A\r\rB" gives two paragraphs.
            var paras = text.Split(new char[] { '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < paras.Length; i++)
            {
                var txt = $"<p class=\"{cssClass}\">{paras[i]}</p>";
                emailBody.Append(txt);
            }

        }

        public void Clear()
        {
            emailBody = new StringBuilder();
        }


        public override string ToString()
        {
            return emailBody.ToString();
        }
    }
}
