// Stand-in for the Sage 50 Data Objects (SDO) engine's data: Sage 50 is a host these machines lack.
// A company is a folder, the data path that WorkSpace.Connect is given (relative paths are taken under
// $SAGE50_STORE_ROOT). Its users are users.xml (<users><user name="MANAGER" password="..." /></users>), and each
// SDO object's records are the file <Object>.xml there:
//   <table key="ACCOUNT_REF"><field name="ACCOUNT_REF" type="sdoVarChar" length="8" description="Account Ref" />...
//     <record ACCOUNT_REF="C1" NAME="..." />...</table>
// Field definitions are optional: a table that has them accepts only those fields; one without them takes any field.
// Values are kept as invariant text. Nothing of Sage 50's accounting rules is rebuilt beyond what a post checks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace interop.sage50
{
    internal sealed class Table
    {
        private readonly string _file;
        internal readonly XElement Root;

        internal Table(string folder, string name)
        {
            Name = name;
            _file = Path.Combine(folder, name + ".xml");
            Root = File.Exists(_file) ? XElement.Load(_file) : new XElement("table");
        }

        internal string Name { get; }

        internal List<XElement> Records => Root.Elements("record").ToList();

        internal XElement Definition(string field) =>
            Root.Elements("field").FirstOrDefault(f => string.Equals((string)f.Attribute("name"), field, StringComparison.OrdinalIgnoreCase));

        internal bool HasDefinitions => Root.Elements("field").Any();

        internal void Save() => Root.Save(_file);

        internal int NextNumber(string field) =>
            Records.Select(r => int.TryParse((string)r.Attribute(field), out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;

        internal static string Text(object value)
        {
            switch (value)
            {
                case null: return null;
                case DateTime date: return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case Enum e: return Convert.ToInt32(e).ToString(CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        internal static bool Same(string stored, object value) =>
            string.Equals((stored ?? string.Empty).TrimEnd(), (Text(value) ?? string.Empty).TrimEnd(), StringComparison.OrdinalIgnoreCase);

        internal static COMException Fail(string message) => new COMException(message, unchecked((int)0x80040000));
    }
}
