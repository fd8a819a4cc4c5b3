using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using Pelrobex.IManWebUI.Blazor.Utils;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    /// <summary>
    /// The rest of MergeFieldHtmlConverter (was missing): the chip a token becomes, the way back from chips to the
    /// stored token text, and the stray-percent encoding that keeps a literal '%' from reading as a token.
    /// </summary>
    public static partial class MergeFieldHtmlConverter
    {
        /// <summary>
        /// Converts the editor's HTML back into the stored token form: the mention wrappers are dropped, each chip
        /// becomes its <c>%[Record.Field]</c> text, and every other literal percent is written as an entity.
        /// </summary>
        public static string ChipsToTokens(string editorHtml)
        {
            if (string.IsNullOrEmpty(editorHtml))
                return string.Empty;

            var document = new HtmlDocument();
            document.LoadHtml(editorHtml);
            UnwrapMentionWrappers(document);
            var tokenTextNodes = ReplaceChipsWithTokenText(document);
            EncodeStrayPercentsInTextNodes(document, tokenTextNodes);
            EncodeAttributePercents(document);
            return document.DocumentNode.OuterHtml;
        }

        /// <summary>True when the HTML holds at least one chip.</summary>
        public static bool ContainsChip(string html)
        {
            if (string.IsNullOrEmpty(html))
                return false;

            var document = new HtmlDocument();
            document.LoadHtml(html);
            return document.DocumentNode.SelectNodes(CHIP_XPATH) != null;
        }

        /// <summary>
        /// The chip for one token: its text is "Record ▸ Field", the token travels in its data attribute, and a
        /// token that names no registered record field is marked unresolved.
        /// </summary>
        private static string BuildChipHtml(ExpandoToken token, List<MergeFieldRecord> records)
        {
            var reference = token.RecordId + "." + token.FieldId;
            var resolved = records != null && records.Any(r => r?.Fields != null && r.RecordId == token.RecordId
                && r.Fields.Any(f => f.Name == token.FieldId));

            var chip = new StringBuilder();
            chip.Append("<span class=\"").Append(CHIP_CLASS).Append("\" contenteditable=\"false\" ")
                .Append(TOKEN_ATTRIBUTE).Append("=\"").Append(WebUtility.HtmlEncode(reference)).Append('"');
            if (!resolved)
                chip.Append(' ').Append(UNRESOLVED_ATTRIBUTE).Append("=\"true\" title=\"").Append(UNRESOLVED_TITLE).Append('"');
            chip.Append('>')
                .Append(WebUtility.HtmlEncode(token.RecordId + DISPLAY_SEPARATOR + token.FieldId))
                .Append("</span>");
            return chip.ToString();
        }

        /// <summary>Text inside a style element is raw text: no token and no percent in it is touched.</summary>
        private static bool IsRawTextContent(HtmlNode node)
        {
            return string.Equals(node.ParentNode?.Name, STYLE_TAG, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes each '%' that does not open a well-formed token as its entity, e.g. "50% off" becomes
        /// "50&amp;#37; off" while "%[Order.Id]" stays; where the text cannot be tokenized every '%' is stray.
        /// </summary>
        private static string EncodeStrayPercents(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('%') == -1)
                return text;

            List<ExpandoToken> tokens;
            try
            {
                tokens = ExpandoStringParser.TokenizeWithOffsets(text);
            }
            catch (StringParseException)
            {
                tokens = new List<ExpandoToken>();
            }

            var encoded = new StringBuilder(text.Length + 8);
            for (var i = 0; i < text.Length; i++)
            {
                var token = tokens.FirstOrDefault(t => t.Start == i);
                if (token != null)
                {
                    encoded.Append(text, i, token.Length);
                    i += token.Length - 1;
                }
                else if (text[i] == '%')
                {
                    encoded.Append(PERCENT_ENTITY);
                }
                else
                {
                    encoded.Append(text[i]);
                }
            }
            return encoded.ToString();
        }
    }
}
