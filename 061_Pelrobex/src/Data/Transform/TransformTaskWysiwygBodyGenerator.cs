using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform;

#pragma warning disable CA1822
/// <summary>
/// Fills a WYSIWYG HTML body template with field values. Table rows that reference a record below
/// the scope record repeat once per instance of that record; everything else is substituted once.
/// </summary>
public class TransformTaskWysiwygBodyGenerator
{
    private class BodyToken
    {
        public string RecordId { get; set; }
        public string FieldId { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }
    }

    /// <summary>
    /// One scope of the WYSIWYG body. A static segment carries no <see cref="IterationRecordId"/>
    /// and is substituted once with the current scope instances; a repeating segment carries the
    /// record whose transaction each enumerated row supplies.
    /// </summary>
    private class BodySegment
    {
        public string Text { get; set; }
        public List<BodyToken> Tokens { get; set; }

        /// <summary>Record id whose transaction iterates this segment; null for a once-only static segment.</summary>
        public string IterationRecordId { get; set; }
    }

    /// <summary>
    /// Public marker string identifying a body written in the WYSIWYG format.
    /// </summary>
    public const string WYSIWYG_SENTINEL = "<!--iman-wysiwyg:1-->";

    private const string ROW_OPEN_TAG = "<tr";
    private const string ROW_CLOSE_TAG = "</tr";
    private const string PERCENT_ENTITY = "&#37;";
    private const string CLOSE_TAG_PREFIX = "</";

    // The default font, applied to the output body as a cell rule and an inline-styled wrapper.
    private const string DEFAULT_FONT_STYLE = "font-family: Arial, Helvetica, sans-serif; font-size: 10pt;";

    private const string DEFAULT_FONT_CELL_RULE = "<style>td, th { " + DEFAULT_FONT_STYLE + " }</style>";
    private const string DEFAULT_FONT_OPEN_TAG = "<div style=\"" + DEFAULT_FONT_STYLE + "\">";
    private const string DEFAULT_FONT_CLOSE_TAG = "</div>";

    /// <summary>Wraps a body fragment in the default font.</summary>
    public static string ApplyDefaultFont(string body)
    {
        return DEFAULT_FONT_CELL_RULE + DEFAULT_FONT_OPEN_TAG + body + DEFAULT_FONT_CLOSE_TAG;
    }

    private readonly TransactionFactory _transactionFactory;
    private readonly TransformDefinition _tfmDef;
    private readonly string _template;

    public TransformTaskWysiwygBodyGenerator(List<string> body, TransactionFactory transactionFactory)
    {
        _transactionFactory = transactionFactory;
        _tfmDef = transactionFactory.TransformDefinition;
        _template = String.Concat(body);
    }

    public List<string> Generate(string segmentBy, TransactionContext context)
    {
        // With no segmentBy, the top record is the scope, so only rows referencing records below
        // it repeat.
        var scopeRecordId = String.IsNullOrEmpty(segmentBy) ? _tfmDef.TopRecordDefinition.RecordId : segmentBy;
        // Caches the first instance of each non-iterating record across all segments, so each
        // record's selector is opened only once per Generate call.
        var scopeInstances = new Dictionary<string, Transaction>();
        var builder = new StringBuilder();
        foreach (var segment in SplitSegments(_template, scopeRecordId))
        {
            if (segment.IterationRecordId == null)
            {
                builder.Append(Substitute(segment, null, scopeInstances, context));
                continue;
            }

            var iterationSelector = CreateSelector(segment.IterationRecordId, context);

            // Rows are emitted only when the selector has records; a repeating row with none
            // disappears from the output entirely.
            if (iterationSelector.Count > 0)
            {
                while (iterationSelector.Read())
                {
                    builder.Append(Substitute(segment, iterationSelector.Item, scopeInstances, context));
                }
            }
        }

        // The whole body is returned as a single string, regardless of how many fragments the
        // constructor received.
        return new List<string> { builder.ToString() };
    }

    private string Substitute(BodySegment segment, Transaction iterationTransaction, Dictionary<string, Transaction> scopeInstances, TransactionContext context)
    {
        if (segment.Tokens.Count == 0)
            return segment.Text;

        var builder = new StringBuilder();
        var cursor = 0;

        foreach (var token in segment.Tokens)
        {
            // Tokens must come in ascending Start order without overlap; Tokenize yields them that
            // way. Example: text "a%R.F b", token Start 1, Length 4 gives "a", then the value,
            // then " b".
            builder.Append(segment.Text, cursor, token.Start - cursor);
            builder.Append(ResolveValue(token, segment.IterationRecordId, iterationTransaction, scopeInstances, context));
            cursor = token.Start + token.Length;
        }

        builder.Append(segment.Text, cursor, segment.Text.Length - cursor);
        return builder.ToString();
    }

    private string ResolveValue(BodyToken token, string iterationRecordId, Transaction iterationTransaction, Dictionary<string, Transaction> scopeInstances, TransactionContext context)
    {
        // A token naming an unknown record or field becomes the zero string, not an empty string.
        var recordDef = _tfmDef.RecordDefById(token.RecordId);
        if (recordDef == null || !recordDef.HasField(token.FieldId))
            return GlobalResources.GLOB_STR_ZERO;

        // Tokens on the iterating record use the current row; any other record uses its first
        // scope instance.
        var transaction = token.RecordId == iterationRecordId ? iterationTransaction : GetScopeInstance(token.RecordId, scopeInstances, context);

        if (transaction == null)
            return string.Empty;

        // An unset field is substituted by an empty string.
        if (!transaction.IsFieldSet(token.FieldId))
            return string.Empty;

        // Values are HTML-encoded so field data cannot inject markup into the body.
        return WebUtility.HtmlEncode(transaction.GetValue(token.FieldId).ToString());
    }

    private Transaction GetScopeInstance(string recordId, Dictionary<string, Transaction> scopeInstances, TransactionContext context)
    {
        if (!scopeInstances.TryGetValue(recordId, out var instance))
        {
            var selector = CreateSelector(recordId, context);
            // Null is cached too, so an empty record is not queried again.
            instance = selector.Count > 0 && selector.Read() ? selector.Item : null;
            scopeInstances.Add(recordId, instance);
        }

        return instance;
    }

    private TransactionSelector CreateSelector(string recordId, TransactionContext context)
    {
        var selector = context != null ? _transactionFactory.CreateTransactionSelector(context) : _transactionFactory.CreateTransactionSelector();
        selector.ReturnTransaction = recordId;
        // Allows the selector to move to an upper parent record.
        selector.AllowMoveToUpperParent = true;
        // Wildcard search matches every instance of the record.
        selector.AddSearch(recordId, "*");
        selector.Open();
        if (!selector.EOF)
            selector.MoveFirst();
        return selector;
    }

    private List<BodySegment> SplitSegments(string template, string scopeRecordId)
    {
        var segments = new List<BodySegment>();
        var cursor = 0;

        foreach (var range in FindRowRanges(template))
        {
            var rowText = template.Substring(range.Start, range.Length);
            var tokens = Tokenize(rowText);
            var iterationRecordId = FindIterationRecordId(tokens, scopeRecordId);

            // Rows without a repeating reference stay in the surrounding static text rather than
            // becoming segments of their own.
            if (iterationRecordId != null)
            {
                if (range.Start > cursor)
                    AddStaticSegment(segments, template.Substring(cursor, range.Start - cursor));

                segments.Add(new BodySegment { Text = rowText, Tokens = tokens, IterationRecordId = iterationRecordId });
                cursor = range.Start + range.Length;
            }
        }

        if (cursor < template.Length)
            AddStaticSegment(segments, template.Substring(cursor));

        return segments;
    }

    private static void AddStaticSegment(List<BodySegment> segments, string text)
    {
        segments.Add(new BodySegment { Text = text, Tokens = Tokenize(text), IterationRecordId = null });
    }

    /// <summary>
    /// Returns the ancestor record id whose rows drive enumeration of this row, or null when no
    /// token in the row references a repeating ancestor (the row is then substituted once,
    /// like any ordinary unrepeated row).
    /// </summary>
    private string FindIterationRecordId(List<BodyToken> tokens, string scopeRecordId)
    {
        foreach (var token in tokens)
        {
            // The first repeating token in a row decides the iteration record; other repeating
            // records in the same row resolve through scope instances.
            if (IsRepeatingReference(token.RecordId, scopeRecordId))
                return token.RecordId;
        }

        return null;
    }

    private bool IsRepeatingReference(string recordId, string scopeRecordId)
    {
        // The scope record itself never repeats.
        if (recordId == scopeRecordId)
            return false;

        var current = _tfmDef.RecordDefById(recordId);
        // Bounds the climb to the number of records, so a cyclic parent chain cannot loop forever.
        var guard = _tfmDef.TransformRecordCount();

        while (current != null && guard-- > 0)
        {
            // A match at any depth of descent from the scope counts as repeating, not only a
            // direct child.
            if (current.ParentRecordId == scopeRecordId)
                return true;

            current = _tfmDef.RecordDefById(current.ParentRecordId);
        }

        return false;
    }

    /// <summary>
    /// Locates each top-level &lt;tr&gt; row as a balanced element range, so nested tables cannot
    /// truncate a row.
    /// </summary>
    private static List<RowRange> FindRowRanges(string html)
    {
        var ranges = new List<RowRange>();
        var searchFrom = 0;

        while (true)
        {
            var start = FindRowTag(html, searchFrom, ROW_OPEN_TAG);
            if (start == -1)
                break;

            // Depth counts nested <tr> elements, so a nested table's rows stay inside the outer
            // range.
            var depth = 1;
            var scan = start + ROW_OPEN_TAG.Length;
            var end = -1;

            while (depth > 0)
            {
                var nextOpen = FindRowTag(html, scan, ROW_OPEN_TAG);
                var nextClose = FindRowTag(html, scan, ROW_CLOSE_TAG);
                // An unclosed row stops the scan; that row and any after it are left as static
                // text.
                if (nextClose == -1)
                    break;

                if (nextOpen != -1 && nextOpen < nextClose)
                {
                    depth++;
                    scan = nextOpen + ROW_OPEN_TAG.Length;
                }
                else
                {
                    var gt = html.IndexOf('>', nextClose);
                    if (gt == -1)
                        break;

                    depth--;
                    scan = gt + 1;

                    if (depth == 0)
                        end = gt + 1;
                }
            }

            if (end == -1)
                break;

            ranges.Add(new RowRange { Start = start, Length = end - start });
            // The search resumes after the whole outer row, so nested rows are never listed on
            // their own.
            searchFrom = end;
        }

        return ranges;
    }

    /// <summary>Finds the next occurrence of a row tag that is followed by '&gt;', whitespace or '/', so &lt;tr does not match a different tag that merely shares its prefix.</summary>
    private static int FindRowTag(string html, int from, string tag)
    {
        var index = html.IndexOf(tag, from, StringComparison.OrdinalIgnoreCase);
        while (index != -1)
        {
            var next = index + tag.Length;
            var following = next < html.Length ? html[next] : '\0';

            // For the open tag, "<tr/" is also accepted; "<track" does not match.
            if (following == '>' || char.IsWhiteSpace(following) || (tag == ROW_OPEN_TAG && following == '/'))
                return index;

            index = html.IndexOf(tag, index + 1, StringComparison.OrdinalIgnoreCase);
        }

        return -1;
    }

    /// <summary>
    /// Escapes each '%' in the body that does not open a recognised field token
    /// (<see cref="MeasureTokenAt"/> &gt; 0) to '&#37;'. Text inside raw-text elements
    /// (see <see cref="RAW_TEXT_TAGS"/>) passes through unchanged; the raw-text state is
    /// carried across the body fragments.
    /// </summary>
    public static List<string> EncodeStrayPercents(List<string> body)
    {
        var encoded = new List<string>(body.Count);
        // State carries across fragments because a style element may open in one fragment and
        // close in a later one.
        string openRawTextTag = null; // null = the fragment stream is not inside a raw-text element
        foreach (var fragment in body)
            encoded.Add(EncodeStrayPercents(fragment, ref openRawTextTag));
        return encoded;
    }

    private static string EncodeStrayPercents(string text, ref string openRawTextTag)
    {
        var builder = new StringBuilder(text.Length + 8);
        var i = 0;

        while (i < text.Length)
        {
            if (openRawTextTag != null)
            {
                // Inside a raw-text element: copy the text verbatim up to the matching close tag.
                var close = text.IndexOf(CLOSE_TAG_PREFIX + openRawTextTag, i, StringComparison.OrdinalIgnoreCase);

                if (close == -1)
                {
                    builder.Append(text, i, text.Length - i);
                    break;
                }

                builder.Append(text, i, close - i);
                // The close tag is then copied by the normal path; its '<' matches no raw-text
                // open tag.
                i = close;
                openRawTextTag = null;
                continue;
            }

            var c = text[i];

            // A raw-text open tag switches the following text to verbatim mode.
            if (c == '<')
            {
                var rawTag = MatchRawTextOpenTag(text, i);
                if (rawTag != null)
                {
                    openRawTextTag = rawTag;
                    // i is not advanced; the raw-text branch copies the open tag itself as
                    // verbatim text.
                    continue; // revisit in verbatim mode
                }
            }

            if (c == '%')
            {
                // A recognised field token is passed through verbatim.
                var tokenLength = MeasureTokenAt(text, i);

                if (tokenLength > 0)
                {
                    builder.Append(text, i, tokenLength);
                    i += tokenLength;
                    continue;
                }

                // Example: "50% off" becomes "50&#37; off", while "%R.F" is kept.
                builder.Append(PERCENT_ENTITY);
                i++;
                continue;
            }

            builder.Append(c);
            i++;
        }

        return builder.ToString();
    }

    /// <summary>
    /// Returns the raw-text tag name when <paramref name="position"/> opens one of
    /// the raw-text elements in <see cref="RAW_TEXT_TAGS"/>.
    /// The tag name must be followed by '>', whitespace or '/'.
    /// </summary>
    private static string MatchRawTextOpenTag(string text, int position)
    {
        foreach (var tag in RAW_TEXT_TAGS)
        {
            var nameStart = position + 1;
            var nameEnd = nameStart + tag.Length;

            if (nameEnd <= text.Length &&
                string.Compare(text, nameStart, tag, 0, tag.Length, StringComparison.OrdinalIgnoreCase) == 0)
            {
                var following = nameEnd < text.Length ? text[nameEnd] : '\0';
                if (following == '>' || char.IsWhiteSpace(following) || following == '/')
                    return tag;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the length of the field token introduced by the <c>%</c> at <paramref name="openPos"/> — either
    /// <c>%[RECORDID.FIELDID]</c> or <c>%RECORDID.FIELDID</c> running to the next space or the end of the text — or 0
    /// when there is no token (no closing ']', or a body lacking the '.' separator or holding a markup delimiter).
    /// <see cref="Tokenize"/> uses the same measure, so both recognise exactly the same tokens.
    /// </summary>
    private static int MeasureTokenAt(string text, int openPos)
    {
        // A '%' as the last character is never a token.
        if (openPos + 1 >= text.Length)
            return 0;

        var bracketed = text[openPos + 1] == '[';

        int closePos;
        string body;

        if (bracketed)
        {
            closePos = text.IndexOf(']', openPos + 1);
            if (closePos == -1)
                return 0;
            body = text.Substring(openPos + 2, closePos - openPos - 2);
        }
        else
        {
            // The unbracketed form ends only at a space, so "%R.F<br>" holds '<' and is rejected.
            // Example: "%R.F x" at position 0 gives length 4.
            closePos = text.IndexOf(' ', openPos + 1);
            if (closePos == -1)
            {
                body = text.Substring(openPos + 1);
                closePos = text.Length;
            }
            else
            {
                body = text.Substring(openPos + 1, closePos - openPos - 1);
            }
        }

        // The body needs a '.' to split into record and field ids.
        if (body.IndexOf('.') == -1 || body.IndexOfAny(MARKUP_DELIMITERS) != -1)
            return 0;

        // Bracketed example: "%[R.F]" at position 0 has ']' at 5, giving length 6.
        return (bracketed ? closePos + 1 : closePos) - openPos;
    }

    /// <summary>
    /// Finds the field tokens of a fragment, each split into its record id and field id.
    /// </summary>
    private static List<BodyToken> Tokenize(string clause)
    {
        var tokens = new List<BodyToken>();

        var clauseStart = clause.IndexOf('%');
        while (clauseStart > -1)
        {
            var length = MeasureTokenAt(clause, clauseStart);
            if (length == 0)
            {
                clauseStart = clause.IndexOf('%', clauseStart + 1);
                continue;
            }

            var bracketed = clause[clauseStart + 1] == '[';
            // Length 3 removes "%[" and "]"; length 1 removes "%".
            var body = bracketed ? clause.Substring(clauseStart + 2, length - 3) : clause.Substring(clauseStart + 1, length - 1);

            // Splits at the first '.', so the field id may itself contain dots.
            var separatorIndex = body.IndexOf('.');
            tokens.Add(new BodyToken
            {
                RecordId = body.Substring(0, separatorIndex),
                FieldId = body.Substring(separatorIndex + 1),
                Start = clauseStart,
                Length = length
            });

            clauseStart = clause.IndexOf('%', clauseStart + length);
        }

        return tokens;
    }

    // Raw-text elements whose content EncodeStrayPercents passes through unchanged.
    private static readonly string[] RAW_TEXT_TAGS = { "style" };

    // A token body holding any of these characters is not a field token.
    private static readonly char[] MARKUP_DELIMITERS = { '<', '>', '"' };

    private struct RowRange
    {
        public int Start { get; set; }
        public int Length { get; set; }
    }
}
