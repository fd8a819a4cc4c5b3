// Stand-in for Chilkat (ChilkatDnCore), which is not served: the per-object call log behind the
// LastErrorText / LastErrorXml properties. Each call records its method name, what it did and, on
// failure, why; the text form indents every line by two spaces and the XML form is
// <ChilkatLog><Method><info/>...<error/></Method></ChilkatLog>. Also the wildcard matching that list
// patterns and mail filters use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Chilkat
{
    internal sealed class ChilkatLog
    {
        private string _method = "None";
        private readonly List<KeyValuePair<string, string>> _entries = new List<KeyValuePair<string, string>>();

        public void Begin(string method)
        {
            _method = method;
            _entries.Clear();
        }

        public void Info(string text)
        {
            _entries.Add(new KeyValuePair<string, string>("info", text));
        }

        /// <summary>Records the failure and returns false, the result of a failed Chilkat call.</summary>
        public bool Fail(string text)
        {
            _entries.Add(new KeyValuePair<string, string>("error", text));
            return false;
        }

        public bool Fail(Exception ex)
        {
            return Fail(ex.InnerException == null ? ex.Message : ex.Message + " (" + ex.GetBaseException().Message + ")");
        }

        public string Text
        {
            get
            {
                var text = new StringBuilder("  " + _method + ":");
                foreach (var entry in _entries)
                    text.Append(Environment.NewLine).Append("    ").Append(entry.Key).Append(": ").Append(entry.Value);
                return text.ToString();
            }
        }

        public string Xml
        {
            get
            {
                return new XElement("ChilkatLog",
                    new XElement(_method, _entries.Select(e => new XElement(e.Key, e.Value)))).ToString(SaveOptions.DisableFormatting);
            }
        }
    }

    /// <summary>Wildcard (* and ?) matching, without case, as Chilkat's list patterns and filters use it.</summary>
    internal static class ChilkatPattern
    {
        public static bool IsMatch(string pattern, string value)
        {
            if (string.IsNullOrEmpty(pattern) || pattern == "*") return true;
            var regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(value ?? string.Empty, regex,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        }
    }
}
