/*
 * Holds one tokenised piece of text: its token type and its text.
 */
namespace Pelrobex.Utils
{
    public class StringTokeniserToken
    {
        public StringTokeniserTokenType TokenType { get; set; }
        public string Value { get; set; }
    }
}
