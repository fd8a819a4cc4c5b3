/*
 * Lists three quoting choices, 1 to 3, with no TypeConverter attribute.
 */
namespace Pelrobex.Resources;


public enum WriterQuoteString
{
    NoQuotes = 1,
    QuoteAndEscape = 2,
    QuoteDoNotEscape = 3
}
