// Missing class (named by FieldDependencyHandler, declared nowhere): reads a date that a transaction field holds as text,
// in the user's culture or else the invariant one.
using System;
using System.Globalization;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public static class FuzzyDateTimeParser
    {
        public static bool TryParse(string text, out DateTime value)
        {
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out value)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value);
        }
    }
}
