// Stand-in for Sage 300's ACCPAC.Advantage View, ViewFields and ViewField. A view is the company's file <VIEWID>.xml:
//   <view id="AR0024" description="Customers" keys="IDCUST">
//     <field name="IDCUST" description="Customer Number" /> ...
//     <record><value name="IDCUST" type="String">C1</value> ...</record> ...
//   </view>
// The view holds one current record (its fields); Read/Exists find the stored record with the same key field values,
// Insert/Update/Delete write the file, Browse/GoNext/Fetch walk the stored records that match a filter such as
// "LOCATION=1 AND TYPE>2", in key order. There is no business logic behind a view: Process and Post keep the record
// as it is. A failed call queues its message in Session.Errors and throws ViewException. Only the members called.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ACCPAC.Advantage
{
    public class ViewField
    {
        internal ViewField(string name, string description) { Name = name; Description = description; }
        public string Name { get; }
        public string Description { get; }
        public object Value { get; set; }
        /// <summary>
        /// The verify flag is ignored and the value is stored as given. The real ViewField checks
        /// the value when verify is true.
        /// </summary>
        public void SetValue(object value, bool verify) => Value = value;
    }

    public class ViewFields
    {
        private readonly View _view;
        internal readonly List<ViewField> List = new List<ViewField>();
        internal ViewFields(View view) { _view = view; }
        public int Count => List.Count;

        public ViewField FieldByName(string fieldName)
        {
            ViewField field = List.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
            if (field == null)
                throw _view.Fail("Field " + fieldName + " is not in view " + _view.ViewID + ".");
            return field;
        }
    }

    public class View : IDisposable
    {
        /// <summary>Return code the callers read as "no record".</summary>
        private const int RECORD_NOT_FOUND = 66;
        private readonly Session _session;
        private readonly string _file;
        private readonly string[] _keys;
        private List<Dictionary<string, object>> _browse;
        private int _browsePosition;

        internal View(Session session, string viewID, string file)
        {
            _session = session;
            _file = file;
            ViewID = viewID;
            XElement doc = XElement.Load(file);
            Description = (string)doc.Attribute("description") ?? viewID;
            Fields = new ViewFields(this);
            foreach (XElement f in doc.Elements("field"))
                Fields.List.Add(new ViewField((string)f.Attribute("name"), (string)f.Attribute("description") ?? (string)f.Attribute("name")));
            _keys = ((string)doc.Attribute("keys") ?? string.Empty).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string ViewID { get; }
        public string Description { get; }
        public ViewFields Fields { get; }
        /// <summary>
        /// The stub stores Order, but Browse always sorts by the keys attribute. A real view
        /// browses in the order of the key that Order selects.
        /// </summary>
        public int Order { get; set; }
        public int LastReturnCode { get; private set; }
        public bool Exists => Find(Load()) != null;

        public void InternalSet(int value)
        {
        }

        public void Init() => RecordClear();

        public void RecordClear()
        {
            foreach (ViewField f in Fields.List) f.Value = null;
        }

        /// <summary>
        /// lockRecord is ignored because the stub takes no locks. The real view locks the record
        /// when asked.
        /// </summary>
        public bool Read(bool lockRecord)
        {
            Dictionary<string, object> record = Find(Load());
            LastReturnCode = record == null ? RECORD_NOT_FOUND : 0;
            if (record != null) Show(record);
            return record != null;
        }

        public void Insert()
        {
            List<Dictionary<string, object>> records = Load();
            if (Find(records) != null)
                throw Fail("Record already exists in view " + ViewID + " (" + KeyText() + ").");
            records.Add(Current());
            Save(records);
        }

        public void Update()
        {
            List<Dictionary<string, object>> records = Load();
            int index = records.IndexOf(Find(records));
            if (index < 0)
                throw Fail("Record does not exist in view " + ViewID + " (" + KeyText() + ").");
            records[index] = Current();
            Save(records);
        }

        public void Delete()
        {
            List<Dictionary<string, object>> records = Load();
            if (!records.Remove(Find(records)))
                throw Fail("Record does not exist in view " + ViewID + " (" + KeyText() + ").");
            Save(records);
        }

        public void Process() => LastReturnCode = 0;

        public void Post() => LastReturnCode = 0;

        public void Unlock()
        {
        }

        public void Cancel() => _browse = null;

        public void Browse(string filter, bool ascending)
        {
            var conditions = new List<Func<Dictionary<string, object>, bool>>();
            foreach (string part in (filter ?? string.Empty).Split(new[] { " AND ", " and " }, StringSplitOptions.RemoveEmptyEntries))
                conditions.Add(Condition(part.Trim()));
            IEnumerable<Dictionary<string, object>> rows = Load().Where(r => conditions.All(c => c(r)));
            rows = ascending ? rows.OrderBy(KeyOf, StringComparer.Ordinal) : rows.OrderByDescending(KeyOf, StringComparer.Ordinal);
            _browse = rows.ToList();
            _browsePosition = 0;
        }

        public bool GoNext()
        {
            if (_browse == null) Browse(string.Empty, true);
            bool found = _browsePosition < _browse.Count;
            if (found) Show(_browse[_browsePosition++]);
            LastReturnCode = found ? 0 : RECORD_NOT_FOUND;
            return found;
        }

        public bool Fetch(bool lockRecord) => GoNext();

        public void Dispose() => _browse = null;

        internal ViewException Fail(string message) => _session.Fail<ViewException>(message);

        private Func<Dictionary<string, object>, bool> Condition(string text)
        {
            foreach (string op in new[] { "<=", ">=", "!=", "<>", "=", "<", ">" })
            {
                int at = text.IndexOf(op, StringComparison.Ordinal);
                if (at <= 0) continue;
                string field = Fields.FieldByName(text.Substring(0, at).Trim()).Name;
                string value = text.Substring(at + op.Length).Trim().Trim('"', '\'');
                return r =>
                {
                    int c = Compare(r.TryGetValue(field, out object v) ? v : null, value);
                    switch (op)
                    {
                        case "=": return c == 0;
                        case "<": return c < 0;
                        case ">": return c > 0;
                        case "<=": return c <= 0;
                        case ">=": return c >= 0;
                        default: return c != 0;
                    }
                };
            }
            throw Fail("Invalid filter for view " + ViewID + ": " + text);
        }

        private static int Compare(object stored, string value)
        {
            string s = Text(stored);
            if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal a) &&
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal b))
                return a.CompareTo(b);
            return string.Compare(s.TrimEnd(), value.TrimEnd(), StringComparison.OrdinalIgnoreCase);
        }

        private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

        private string KeyOf(Dictionary<string, object> record) =>
            string.Join("\u0001", _keys.Select(k => record.TryGetValue(k, out object v) ? Text(v).TrimEnd() : string.Empty));

        private string KeyText() => string.Join(", ", _keys.Select(k => k + "=" + Text(Fields.FieldByName(k).Value)));

        private Dictionary<string, object> Find(List<Dictionary<string, object>> records)
        {
            string key = KeyOf(Current());
            return records.FirstOrDefault(r => KeyOf(r) == key);
        }

        private Dictionary<string, object> Current() =>
            Fields.List.Where(f => f.Value != null).ToDictionary(f => f.Name, f => f.Value, StringComparer.OrdinalIgnoreCase);

        private void Show(Dictionary<string, object> record)
        {
            foreach (ViewField f in Fields.List)
                f.Value = record.TryGetValue(f.Name, out object v) ? v : null;
        }

        private List<Dictionary<string, object>> Load() =>
            XElement.Load(_file).Elements("record").Select(r => r.Elements("value").ToDictionary(
                v => (string)v.Attribute("name"),
                v => Convert.ChangeType(v.Value, (TypeCode)Enum.Parse(typeof(TypeCode), (string)v.Attribute("type")), CultureInfo.InvariantCulture),
                StringComparer.OrdinalIgnoreCase)).ToList();

        private void Save(List<Dictionary<string, object>> records)
        {
            XElement doc = XElement.Load(_file);
            doc.Elements("record").Remove();
            foreach (Dictionary<string, object> r in records)
                doc.Add(new XElement("record", r.Select(v => new XElement("value",
                    new XAttribute("name", v.Key), new XAttribute("type", Convert.GetTypeCode(v.Value)), Text(v.Value)))));
            string temp = _file + ".tmp";
            doc.Save(temp);
            File.Copy(temp, _file, true);
            File.Delete(temp);
        }
    }
}
