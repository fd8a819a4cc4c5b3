// Stand-in for the Sage 50 Data Objects' fields, records (sdoRecord) and files (SDOFile) and the objects built on them
// (sales, purchase, stock and nominal records, audit header/split data, setup/control/currency data, customer
// addresses, projects). Each object walks the records of its table (see Store.cs); Find matches the fields set on the
// object since it was created or last read. Only the members the connector calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace interop.sage50
{
    public enum VarType { sdoTinyInt = 1, sdoSmallInt = 2, sdoInteger = 3, sdoDouble = 4, sdoDate = 5, sdoVarChar = 6 }

    public enum TransType { sdoSI = 1, sdoSC = 2, sdoSR = 3, sdoSA = 4, sdoSD = 5, sdoPI = 6, sdoPC = 7, sdoPP = 8, sdoPA = 9, sdoPD = 10 }

    public enum DiscountType { }

    public enum LogType { }

    public class Field
    {
        private readonly XElement _definition;

        internal Field(string name, XElement definition) { Name = name; _definition = definition; }

        public string Name { get; }

        private object _value;

        /// <summary>An enumerated value is kept as its number, as the host's variant fields do.</summary>
        public object Value { get => _value; set => _value = value is Enum ? Convert.ToInt32(value) : value; }

        internal bool Changed { get; set; }

        public VarType Type => Enum.TryParse((string)_definition?.Attribute("type"), out VarType type) ? type : VarType.sdoVarChar;

        public int Length => (int?)_definition?.Attribute("length") ?? 255;

        public int DecimalPlaces => (int?)_definition?.Attribute("decimals") ?? 2;

        public string Description => (string)_definition?.Attribute("description") ?? throw Table.Fail("Field " + Name + " has no description.");
    }

    public class Fields : IEnumerable
    {
        private readonly Table _table;
        private readonly List<Field> _fields = new List<Field>();

        internal Fields(Table table) { _table = table; }

        public int Count => _fields.Count;

        public Field Item(ref object index)
        {
            if (index is int position)
                return position >= 1 && position <= _fields.Count ? _fields[position - 1] : throw Table.Fail("Field index " + position + " out of range.");
            string name = index as string;
            Field field = _fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (field == null)
            {
                XElement definition = _table.Definition(name);
                if (definition == null && _table.HasDefinitions)
                    throw Table.Fail("Invalid field name " + name + " in " + _table.Name + ".");
                field = new Field(name, definition);
                _fields.Add(field);
            }
            field.Changed = true;
            return field;
        }

        public IEnumerator GetEnumerator() => _fields.GetEnumerator();

        [IndexerName("ValueOf")]
        internal object this[string name]
        {
            get { object key = name; return Item(ref key).Value; }
            set { object key = name; Item(ref key).Value = value; }
        }

        internal void Load(XElement record)
        {
            _fields.Clear();
            foreach (XAttribute value in record.Attributes())
                _fields.Add(new Field(value.Name.LocalName, _table.Definition(value.Name.LocalName)) { Value = value.Value });
        }

        internal void Clear() => _fields.Clear();

        internal IEnumerable<Field> Set => _fields.Where(f => f.Changed && f.Value != null);

        internal void Store(XElement record)
        {
            foreach (Field field in _fields.Where(f => f.Value != null))
                record.SetAttributeValue(field.Name, Table.Text(field.Value));
        }
    }

    /// <summary>A position in one table's records (those the filter keeps), with the fields of the current record.</summary>
    internal sealed class Cursor
    {
        private readonly WorkSpace _space;
        private readonly string _name;
        private readonly Func<XElement, bool> _filter;
        private int _index = -1;
        private bool _new;

        internal Cursor(WorkSpace space, string name, Func<XElement, bool> filter)
        {
            _space = space;
            _name = name;
            _filter = filter ?? (r => true);
            Fields = new Fields(Open());
        }

        internal Fields Fields { get; }

        internal Table Open() => new Table(_space.Folder, _name);

        private List<int> Positions(Table table) => table.Records.Select((r, i) => (r, i)).Where(p => _filter(p.r)).Select(p => p.i).ToList();

        private bool Load(Table table, int index)
        {
            if (index < 0 || index >= table.Records.Count)
                return false;
            _index = index;
            _new = false;
            Fields.Load(table.Records[index]);
            return true;
        }

        internal int RecordNumber => _index + 1;

        internal int Count => Positions(Open()).Count;

        internal bool AddNew() { Fields.Clear(); _new = true; _index = -1; return true; }

        internal bool Edit() => _index >= 0;

        internal bool Update()
        {
            Table table = Open();
            XElement record;
            if (_new)
            {
                string key = (string)table.Root.Attribute("key");
                if (key != null && table.Records.Any(r => Table.Same((string)r.Attribute(key), Fields[key])))
                    return false;
                record = new XElement("record");
                table.Root.Add(record);
                _index = table.Records.Count - 1;
                _new = false;
            }
            else if (_index >= 0)
                record = table.Records[_index];
            else
                return false;
            Fields.Store(record);
            table.Save();
            return true;
        }

        internal bool Find()
        {
            List<Field> wanted = Fields.Set.ToList();
            Table table = Open();
            foreach (int i in Positions(table))
                if (wanted.All(f => Table.Same((string)table.Records[i].Attribute(f.Name), f.Value)))
                    return Load(table, i);
            return false;
        }

        internal bool FindFirst(string field, object value)
        {
            Table table = Open();
            foreach (int i in Positions(table))
                if (Table.Same((string)table.Records[i].Attribute(field), value))
                    return Load(table, i);
            return false;
        }

        internal bool Move(int step)
        {
            Table table = Open();
            List<int> positions = Positions(table);
            int at = positions.IndexOf(_index);
            int next = step == int.MinValue ? 0 : step == int.MaxValue ? positions.Count - 1 : at < 0 ? -1 : at + step;
            return next >= 0 && next < positions.Count && Load(table, positions[next]);
        }

        internal bool Read(int recordNumber) => Load(Open(), recordNumber - 1);
    }

    public class sdoRecord
    {
        internal readonly WorkSpace Space;
        internal readonly Cursor Cursor;

        internal sdoRecord(WorkSpace space, string name, Func<XElement, bool> filter = null)
        {
            Space = space;
            Cursor = new Cursor(space, name, filter);
        }

        public Fields Fields => Cursor.Fields;
        public Fields _Fields => Cursor.Fields;
        public int RecordNumber => Cursor.RecordNumber;
        public int Count => Cursor.Count;
        public bool AddNew() => Cursor.AddNew();
        public bool Edit() => Cursor.Edit();
        public bool Update() => Cursor.Update();
        /// <summary>
        /// The partial argument is ignored in this stub: every field set since the last load must
        /// match, whichever value is passed. In the Sage 50 Data Objects, Find with partial true
        /// also matches a record whose value only begins with the one sought.
        /// </summary>
        public bool Find(bool partial) => Cursor.Find();
        public bool MoveFirst() => Cursor.Move(int.MinValue);
        public bool MoveLast() => Cursor.Move(int.MaxValue);
        public bool MoveNext() => Cursor.Move(1);
        public bool MovePrev() => Cursor.Move(-1);
        public bool Read(int recordNumber) => Cursor.Read(recordNumber);

        internal string Text(string field) => Table.Text(Fields[field]);
    }

    public class SDOFile
    {
        internal readonly Cursor Cursor;

        internal SDOFile(WorkSpace space, string name)
        {
            Cursor = new Cursor(space, name, null);
            // A data file is positioned on its first record, as the host opens it.
            Cursor.Read(1);
        }

        public Fields Fields => Cursor.Fields;
        public object _Fields => Cursor.Fields;
        public int Count => Cursor.Count;
        public bool Read(int recordNumber) => Cursor.Read(recordNumber);
        public bool FindFirst(object field, object value) => Cursor.FindFirst(field as string, value);
        public bool MoveFirst() => Cursor.Move(int.MinValue);
        public bool MoveNext() => Cursor.Move(1);
    }

    public class SalesRecord : sdoRecord
    {
        internal SalesRecord(WorkSpace space) : base(space, "SalesRecord") { }

        /// <summary>The account's audit headers (sales documents).</summary>
        public object Link => new HeaderData(Space, Text("ACCOUNT_REF"), true);
    }

    public class PurchaseRecord : sdoRecord
    {
        internal PurchaseRecord(WorkSpace space) : base(space, "PurchaseRecord") { }

        /// <summary>The account's audit headers (purchase documents).</summary>
        public object Link => new HeaderData(Space, Text("ACCOUNT_REF"), false);
    }

    public class StockRecord : sdoRecord
    {
        internal StockRecord(WorkSpace space) : base(space, "StockRecord") { }

        /// <summary>The stock item's transactions.</summary>
        public object Link
        {
            get
            {
                string code = Text("STOCK_CODE");
                return new StockTran(Space, r => Table.Same((string)r.Attribute("STOCK_CODE"), code));
            }
        }
    }

    public class HeaderData : sdoRecord
    {
        internal HeaderData(WorkSpace space) : base(space, "HeaderData") { }

        internal HeaderData(WorkSpace space, string account, bool sales)
            : base(space, "HeaderData", r => Table.Same((string)r.Attribute("ACCOUNT_REF"), account) && TransactionPost.IsSales((string)r.Attribute("TYPE")) == sales) { }

        /// <summary>The header's splits.</summary>
        public object Link
        {
            get
            {
                string header = Text("HEADER_NUMBER");
                return new SplitData(Space, r => Table.Same((string)r.Attribute("HEADER_NUMBER"), header));
            }
        }
    }

    public class SplitData : sdoRecord
    {
        internal SplitData(WorkSpace space, Func<XElement, bool> filter = null) : base(space, "SplitData", filter) { }

        public Project Project { set => Fields["PROJECT_REF"] = value?.Reference; }

        public ProjectCostCode CostCode { set => Fields["COST_CODE_REF"] = value?.Reference; }
    }

    public class StockTran : sdoRecord
    {
        internal StockTran(WorkSpace space, Func<XElement, bool> filter = null) : base(space, "StockTran", filter) { }
    }

    public class InvoiceItem : sdoRecord
    {
        internal InvoiceItem(WorkSpace space, string table) : base(space, table) { }

        public string Text { get => Table.Text(Fields["TEXT"]); set => Fields["TEXT"] = value; }
    }

    public class SopItem : InvoiceItem
    {
        internal SopItem(WorkSpace space) : base(space, "SopItem") { }
    }

    public class PopItem : InvoiceItem
    {
        internal PopItem(WorkSpace space) : base(space, "PopItem") { }
    }

    public class SetupData : SDOFile { internal SetupData(WorkSpace space) : base(space, "SetupData") { } }

    public class ControlData : SDOFile { internal ControlData(WorkSpace space) : base(space, "ControlData") { } }

    public class CurrencyData : SDOFile { internal CurrencyData(WorkSpace space) : base(space, "CurrencyData") { } }

    /// <summary>A project or cost code, loaded by its reference.</summary>
    public class Project
    {
        private readonly Cursor _cursor;

        internal Project(WorkSpace space, string table) { _cursor = new Cursor(space, table, null); }

        internal string Reference { get; private set; }

        public bool Load(string reference)
        {
            bool found = _cursor.FindFirst("REFERENCE", reference);
            Reference = found ? reference : null;
            return found;
        }
    }

    public class ProjectCostCode : Project
    {
        internal ProjectCostCode(WorkSpace space) : base(space, "ProjectCostCode") { }
    }

    public enum AddressTypes { sdoDeliveryAddress = 1 }

    /// <summary>One of a customer's addresses, by account and index (1, 2, ...).</summary>
    public class CustomerAddress
    {
        private readonly Cursor _cursor;

        internal CustomerAddress(WorkSpace space) { _cursor = new Cursor(space, "CustomerAddress", null); }

        private string Get([CallerMemberName] string name = null) => Table.Text(_cursor.Fields[name]);
        private void Set(object value, [CallerMemberName] string name = null) => _cursor.Fields[name] = value;

        public bool Load(ref object accountRef, ref object index)
        {
            string account = Table.Text(accountRef), position = Table.Text(index);
            _cursor.Fields.Clear();
            _cursor.Fields["ACCOUNT_REF"] = account;
            _cursor.Fields["INDEX"] = position;
            if (_cursor.Find())
                return true;
            _cursor.AddNew();
            _cursor.Fields["ACCOUNT_REF"] = account;
            _cursor.Fields["INDEX"] = position;
            return false;
        }

        public bool Update() => _cursor.Update();

        public string Name { get => Get(); set => Set(value); }
        public string Description { get => Get(); set => Set(value); }
        public string AddressLine1 { get => Get(); set => Set(value); }
        public string AddressLine2 { get => Get(); set => Set(value); }
        public string AddressLine3 { get => Get(); set => Set(value); }
        public string AddressLine4 { get => Get(); set => Set(value); }
        public string AddressLine5 { get => Get(); set => Set(value); }
        public AddressTypes AddressType { get => (AddressTypes)int.Parse(Get() ?? "0", CultureInfo.InvariantCulture); set => Set(value); }
        public string EMail { get => Get(); set => Set(value); }
        public string Fax { get => Get(); set => Set(value); }
        public string Contact { get => Get(); set => Set(value); }
        public string Role { get => Get(); set => Set(value); }
        public string Notes { get => Get(); set => Set(value); }
        public string Telephone { get => Get(); set => Set(value); }
        public string Telephone2 { get => Get(); set => Set(value); }
        public string VatNumber { get => Get(); set => Set(value); }
    }

    public class CustomerAddresses
    {
        private readonly WorkSpace _space;

        internal CustomerAddresses(WorkSpace space) { _space = space; }

        public int Count => new Table(_space.Folder, "CustomerAddress").Records.Count;
    }
}
