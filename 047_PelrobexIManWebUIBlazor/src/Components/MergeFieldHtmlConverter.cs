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
    /// Converts merge-field content between its two HTML representations:
    /// - the token form (plain-text <c>%[DataStore.field]</c>), which is what is stored
    /// - the rendered form, where each <c>%[...]</c> token is a chip for the rich text editor
    /// TokensToChips converts tokens to chips; chips are turned back into their token text on the way out.
    /// </summary>
    public static partial class MergeFieldHtmlConverter
    {
        private const string CHIP_CLASS = "iman-merge-chip";
        private const string TOKEN_ATTRIBUTE = "data-token";
        private const string UNRESOLVED_ATTRIBUTE = "data-unresolved";
        private const string UNRESOLVED_TITLE = "Not a recognised field";

        /// <summary>Locates the wrapper the editor's mention feature adds around each chip.</summary>
        private const string MENTION_WRAPPER_XPATH = "//span[contains(concat(' ', normalize-space(@class), ' '), ' e-mention-chip ')]";

        /// <summary>Locates every chip element so its stored token can be recovered.</summary>
        private const string CHIP_XPATH = "//span[@data-token]";

        /// <summary>Locates every text node.</summary>
        private const string TEXT_NODE_XPATH = "//text()";

        /// <summary>Separates the DataStore and field display parts.</summary>
        private const string DISPLAY_SEPARATOR = " \u25B8 ";

        /// <summary>
        /// Zero-width space, as a character and as an entity; both are stripped from text nodes before output.
        /// </summary>
        private const string ZERO_WIDTH_SPACE = "\u200B";
        private const string ZERO_WIDTH_SPACE_ENTITY = "&#8203;";

        /// <summary>
        /// Entity which stands in for a literal percent in attribute values.
        /// </summary>
        private const string PERCENT_ENTITY = "&#37;";

        private const string STYLE_TAG = "style";

        /// <summary>
        /// Converts stored token HTML into the markup the editor renders. Each <c>%[...]</c>
        /// token found in a text node becomes a chip built from the token and the registered records.
        /// Raw text content is left untouched.
        /// </summary>
        public static string TokensToChips(string tokenHtml, List<MergeFieldRecord> records)
        {
            if (string.IsNullOrEmpty(tokenHtml))
                return string.Empty;

            var document = new HtmlDocument();
            document.LoadHtml(tokenHtml);

            var textNodes = document.DocumentNode.SelectNodes(TEXT_NODE_XPATH);
            if (textNodes != null)
            {
                // The selection is copied to a list because the loop replaces the nodes it
                // iterates over.
                foreach (var node in textNodes.ToList())
                {
                    if (IsRawTextContent(node))
                        continue;

                    ReplaceTokensInTextNode((HtmlTextNode)node, records);
                }
            }

            return document.DocumentNode.OuterHtml;
        }

        private static void ReplaceTokensInTextNode(HtmlTextNode textNode, List<MergeFieldRecord> records)
        {
            var text = textNode.Text;

            List<ExpandoToken> tokens;
            try
            {
                // A parse failure leaves this one text node literal; other nodes are still
                // converted.
                tokens = ExpandoStringParser.TokenizeWithOffsets(text);
            }
            catch (StringParseException)
            {
                // Unbalanced '%[' - leave the literal text untouched.
                return;
            }
            catch (IndexOutOfRangeException)
            {
                return;
            }

            if (tokens.Count == 0)
                return;

            // Build the replacement for the whole text node, then swap it in as parsed markup.
            var rebuilt = new StringBuilder(text);
            // Tokens are replaced from last to first so earlier offsets stay valid while longer
            // chip markup is inserted.
            for (var i = tokens.Count - 1; i >= 0; i--)
            {
                var token = tokens[i];
                rebuilt.Remove(token.Start, token.Length);
                rebuilt.Insert(token.Start, BuildChipHtml(token, records));
            }

            // The rebuilt text is reparsed so the chip markup becomes real elements rather than
            // escaped text.
            ReplaceNodeWithParsedHtml(textNode, rebuilt.ToString());
        }

        private static void ReplaceNodeWithParsedHtml(HtmlNode node, string html)
        {
            var fragment = new HtmlDocument();
            fragment.LoadHtml(html);

            var parent = node.ParentNode;
            // Children are copied to a list first because InsertBefore moves them out of the
            // fragment's collection.
            foreach (var child in fragment.DocumentNode.ChildNodes.ToList())
                parent.InsertBefore(child, node);

            parent.RemoveChild(node);
        }

        /// <summary>
        /// Replaces each chip with its original token text. Returns the replacement text nodes so the caller
        /// can exempt them from the stray-percent pass -- token text genuinely contains field separators that
        /// must stay as they are -- while still encoding any unrelated literal percent elsewhere in the markup.
        /// </summary>
        private static HashSet<HtmlNode> ReplaceChipsWithTokenText(HtmlDocument document)
        {
            var tokenTextNodes = new HashSet<HtmlNode>();
            var chips = document.DocumentNode.SelectNodes(CHIP_XPATH);
            if (chips == null)
                return tokenTextNodes;

            foreach (var chip in chips.ToList())
            {
                // The attribute value is decoded, then re-encoded when written as text, so the
                // token is only escaped once in the output.
                var token = WebUtility.HtmlDecode(chip.GetAttributeValue(TOKEN_ATTRIBUTE, string.Empty));
                // Chips with an empty or missing token are left in place rather than becoming an
                // empty "%[]".
                if (string.IsNullOrEmpty(token))
                    continue;

                var tokenText = document.CreateTextNode("%[" + WebUtility.HtmlEncode(token) + "]");
                chip.ParentNode.ReplaceChild(tokenText, chip);
                tokenTextNodes.Add(tokenText);
            }

            return tokenTextNodes;
        }

        /// <summary>
        /// Removes every <c>e-mention-chip</c> wrapper, moving its children into the wrapper's place.
        /// </summary>
        private static void UnwrapMentionWrappers(HtmlDocument document)
        {
            var wrappers = document.DocumentNode.SelectNodes(MENTION_WRAPPER_XPATH);
            if (wrappers == null)
                return;

            foreach (var wrapper in wrappers.ToList())
            {
                var parent = wrapper.ParentNode;

                // The child list is copied so moving children out of the wrapper does not alter
                // the collection being iterated.
                foreach (var child in wrapper.ChildNodes.ToList())
                    parent.InsertBefore(child, wrapper);

                parent.RemoveChild(wrapper);
            }
        }

        /// <summary>
        /// Strips zero-width spaces from text nodes and encodes any stray percents in them, skipping the
        /// token text nodes and raw text content.
        /// </summary>
        private static void EncodeStrayPercentsInTextNodes(HtmlDocument document, HashSet<HtmlNode> tokenTextNodes)
        {
            var textNodes = document.DocumentNode.SelectNodes(TEXT_NODE_XPATH);
            if (textNodes == null)
                return;

            foreach (var node in textNodes.ToList())
            {
                if (tokenTextNodes.Contains(node) || IsRawTextContent(node))
                    continue;

                var textNode = (HtmlTextNode)node;
                // Both the raw character and its entity form are removed, since either can appear
                // in the text.
                var text = textNode.Text.Replace(ZERO_WIDTH_SPACE, string.Empty)
                                        .Replace(ZERO_WIDTH_SPACE_ENTITY, string.Empty);

                textNode.Text = EncodeStrayPercents(text);
            }
        }

        /// <summary>
        /// Replaces every literal percent in attribute values with its entity.
        /// </summary>
        private static void EncodeAttributePercents(HtmlDocument document)
        {
            foreach (var node in document.DocumentNode.Descendants())
            {
                if (!node.HasAttributes)
                    continue;

                foreach (var attribute in node.Attributes)
                {
                    var value = attribute.Value;
                    // Every percent in every attribute is replaced, including in attributes other
                    // than the token attribute.
                    if (!string.IsNullOrEmpty(value) && value.IndexOf('%') != -1)
                        attribute.Value = value.Replace('%'.ToString(), PERCENT_ENTITY);
                }
            }
        }
    }
}
