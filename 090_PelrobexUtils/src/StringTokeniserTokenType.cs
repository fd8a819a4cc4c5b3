namespace Pelrobex.Utils
{
    /// <summary>
    /// What a StringTokeniser token holds: a statement, or one of the operators it splits on.
    /// </summary>
    public enum StringTokeniserTokenType
    {
        Statement,
        Operator
    }
}
