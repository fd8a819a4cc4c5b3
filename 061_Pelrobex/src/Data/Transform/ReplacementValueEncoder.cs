namespace Pelrobex.Data.Transform
{
   /// <summary>
   /// Rewrites a resolved replacement value for the target field.
   /// </summary>
   public delegate string               ReplacementValueEncoder(string value);
}
