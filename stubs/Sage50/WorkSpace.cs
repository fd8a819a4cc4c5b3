// Stand-in for the Sage 50 SDO engine, its workspaces and company list, pricing and the posting objects
// (TransactionPost, InvoicePost, SopPost, PopPost, StockPost). Connect opens a company folder (see Store.cs) for a
// user named in its users.xml; a post checks what the host checks before it writes (the account exists, the nominal
// codes of a transaction's splits exist) and then keeps the document in the company's tables. Only the members the
// connector calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace interop.sage50
{
    public enum InvoiceType
    {
        sdoProductInvoice = 1, sdoProductCredit = 2, sdoServiceInvoice = 3, sdoServiceCredit = 4, sdoSopQuote = 5,
        sdoProductPrinted = 6, sdoProductCreditPrinted = 7, sdoServicePrinted = 8, sdoServiceCreditPrinted = 9
    }

    public enum InvoiceItemType { sdoItemQtyService = 1 }

    public enum StockItemType { sdoStockItem = 1, sdoNonStockItem = 2, sdoServiceItem = 3 }

    public enum StockTransType { sdoAI = 1, sdoAO = 2, sdoDI = 3, sdoDO = 4, sdoGI = 5, sdoGO = 6, sdoGR = 7, sdoMI = 8, sdoMO = 9, sdoWO = 10 }

    public interface SDOEngine
    {
        Workspaces Workspaces { get; }
    }

    public class SDOEngineClass : SDOEngine
    {
        public Workspaces Workspaces { get; } = new Workspaces();
    }

    public class Workspaces
    {
        private readonly List<WorkSpace> _workspaces = new List<WorkSpace>();

        public object Add(object name)
        {
            WorkSpace workspace = new WorkSpace(name as string);
            _workspaces.Add(workspace);
            return workspace;
        }
    }

    public interface IWorkSpace
    {
        void Connect(string dataPath, string userName, string password, string uniqueId);
    }

    public class WorkSpace : IWorkSpace
    {
        public const string StoreRootVariable = "SAGE50_STORE_ROOT";
        private string _folder;

        internal WorkSpace(string name) { Name = name; }

        public string Name { get; }

        public bool UI { get; set; }

        internal string Folder => _folder ?? throw Table.Fail("The workspace is not connected.");

        public void Connect(string dataPath, string userName, string password, string uniqueId)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable(StoreRootVariable) ?? string.Empty, dataPath ?? string.Empty);
            if (string.IsNullOrEmpty(dataPath) || !Directory.Exists(folder))
                throw Table.Fail("Cannot find the data files at " + dataPath + ".");
            string users = Path.Combine(folder, "users.xml");
            bool known = File.Exists(users) && XElement.Load(users).Elements("user").Any(u =>
                string.Equals((string)u.Attribute("name"), userName, StringComparison.OrdinalIgnoreCase) && (string)u.Attribute("password") == (password ?? string.Empty));
            if (!known)
                throw Table.Fail("Invalid user name or password: " + userName + ".");
            _folder = folder;
        }

        public void Disconnect() => _folder = null;

        public object CreateObject(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "SALESRECORD": return new SalesRecord(this);
                case "PURCHASERECORD": return new PurchaseRecord(this);
                case "STOCKRECORD": return new StockRecord(this);
                case "NOMINALRECORD": return new sdoRecord(this, "NominalRecord");
                case "HEADERDATA": return new HeaderData(this);
                case "SPLITDATA": return new SplitData(this);
                case "STOCKTRAN": return new StockTran(this);
                case "SETUPDATA": return new SetupData(this);
                case "CONTROLDATA": return new ControlData(this);
                case "CURRENCYDATA": return new CurrencyData(this);
                case "ACCOUNTSTATUSDATA": return new SDOFile(this, "AccountStatusData");
                case "COUNTRYCODEDATA": return new SDOFile(this, "CountryCodeData");
                case "DEPARTMENTDATA": return new SDOFile(this, "DepartmentData");
                case "COURIERWWWDATA": return new SDOFile(this, "CourierWWWData");
                case "CREDITWWWDATA": return new SDOFile(this, "CreditWWWData");
                case "CUSTOMERADDRESS": return new CustomerAddress(this);
                case "PRICING": return new Pricing(this);
                case "TRANSACTIONPOST": return new TransactionPost(this);
                case "INVOICEPOST": return new InvoicePost(this);
                case "SOPPOST": return new SopPost(this);
                case "POPPOST": return new PopPost(this);
                case "STOCKPOST": return new StockPost(this);
                default: throw Table.Fail("Invalid object name " + name + ".");
            }
        }

        public object CreateCustomerAddress() => new CustomerAddress(this);
        public object CreateCustomerAddresses() => new CustomerAddresses(this);
        public object CreateProject() => new Project(this, "Project");
        public object CreateProjectCostCode() => new ProjectCostCode(this);

        internal bool Exists(string table, string field, object value)
        {
            Cursor cursor = new Cursor(this, table, null);
            return cursor.FindFirst(field, value);
        }
    }

    public class Pricing
    {
        private readonly WorkSpace _space;

        internal Pricing(WorkSpace space) { _space = space; }

        /// <summary>
        /// The accountRef argument is ignored here, so every customer gets the stock record's plain
        /// SALES_PRICE; Sage 50 pricing also applies the customer's price list and discounts.
        /// </summary>
        public object CustomerUnitPrice(string accountRef, string stockCode) => Price(stockCode, "SALES_PRICE");

        /// <summary>
        /// The accountRef argument is ignored here as well, so the price is the stock record's
        /// LAST_PURCHASE_PRICE whatever supplier is named.
        /// </summary>
        public object SupplierUnitPrice(string accountRef, string stockCode) => Price(stockCode, "LAST_PURCHASE_PRICE");

        private double Price(string stockCode, string field)
        {
            Cursor stock = new Cursor(_space, "StockRecord", null);
            if (!stock.FindFirst("STOCK_CODE", stockCode))
                throw Table.Fail("Stock code " + stockCode + " does not exist.");
            return double.Parse(Table.Text(stock.Fields[field]) ?? "0", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The line collection of a post: Add starts a new line.</summary>
    public class PostItems
    {
        private readonly Func<sdoRecord> _create;
        internal readonly List<sdoRecord> Lines = new List<sdoRecord>();

        internal PostItems(Func<sdoRecord> create) { _create = create; }

        public object Add()
        {
            sdoRecord line = _create();
            line.AddNew();
            Lines.Add(line);
            return line;
        }
    }

    public class TransactionPost
    {
        private readonly WorkSpace _space;

        internal TransactionPost(WorkSpace space)
        {
            _space = space;
            Header = new HeaderData(space);
            Header.AddNew();
            Items = new PostItems(() => new SplitData(space));
        }

        public HeaderData Header { get; }

        public PostItems Items { get; }

        public int PostingNumber { get; private set; }

        internal static bool IsSales(string type) =>
            int.TryParse(type, out int value) && value >= (int)TransType.sdoSI && value <= (int)TransType.sdoSD;

        public bool Update()
        {
            string type = Table.Text(Header.Fields["TYPE"]);
            if (!_space.Exists(IsSales(type) ? "SalesRecord" : "PurchaseRecord", "ACCOUNT_REF", Header.Fields["ACCOUNT_REF"]))
                return false;
            if (Items.Lines.Count == 0 || Items.Lines.Any(l => !_space.Exists("NominalRecord", "ACCOUNT_REF", l.Fields["NOMINAL_CODE"])))
                return false;
            PostingNumber = new Table(_space.Folder, "HeaderData").NextNumber("HEADER_NUMBER");
            int split = new Table(_space.Folder, "SplitData").NextNumber("SPLIT_NUMBER");
            Header.Fields["HEADER_NUMBER"] = PostingNumber;
            Header.Fields["FIRST_SPLIT"] = split;
            foreach (sdoRecord line in Items.Lines)
            {
                line.Fields["HEADER_NUMBER"] = PostingNumber;
                line.Fields["SPLIT_NUMBER"] = split++;
                line.Update();
            }
            return Header.Update();
        }

        /// <summary>Allocates an amount of this posting against a split of another document.</summary>
        public bool AllocatePayment(int splitNumber, int paymentSplit, double amount, DateTime date)
        {
            Cursor split = new Cursor(_space, "SplitData", null);
            if (PostingNumber == 0 || !split.FindFirst("SPLIT_NUMBER", splitNumber))
                return false;
            double paid = double.Parse(Table.Text(split.Fields["AMOUNT_PAID"]) ?? "0", CultureInfo.InvariantCulture);
            split.Fields["AMOUNT_PAID"] = paid + amount;
            split.Fields["DATE_PAID"] = date;
            return split.Update();
        }
    }

    /// <summary>A sales/purchase document post: header and lines kept in the post's own tables under its number.</summary>
    public class InvoicePost
    {
        private readonly WorkSpace _space;
        private readonly string _account;

        internal InvoicePost(WorkSpace space) : this(space, "InvoiceRecord", "SalesRecord", () => new InvoiceItem(space, "InvoiceItem")) { }

        internal InvoicePost(WorkSpace space, string table, string account, Func<sdoRecord> item)
        {
            _space = space;
            _account = account;
            Header = new sdoRecord(space, table);
            Header.AddNew();
            Items = new PostItems(item);
        }

        public sdoRecord Header { get; }

        public PostItems Items { get; }

        /// <summary>
        /// The type is held but never written to the header or checked, so invoices and credits are
        /// stored alike; in Sage 50 the post's type decides what kind of document is posted.
        /// </summary>
        public InvoiceType Type { get; set; }

        public int GetNextNumber() => new Table(_space.Folder, Header.Cursor.Open().Name).NextNumber("INVOICE_NUMBER");

        public bool Update()
        {
            if (!_space.Exists(_account, "ACCOUNT_REF", Header.Fields["ACCOUNT_REF"]))
                return false;
            object number = Header.Fields["INVOICE_NUMBER"] ?? GetNextNumber();
            Header.Fields["INVOICE_NUMBER"] = number;
            foreach (sdoRecord line in Items.Lines)
            {
                line.Fields["INVOICE_NUMBER"] = number;
                line.Update();
            }
            return Header.Update();
        }
    }

    public class SopPost : InvoicePost
    {
        internal SopPost(WorkSpace space) : base(space, "SopRecord", "SalesRecord", () => new SopItem(space)) { }
    }

    public class PopPost : InvoicePost
    {
        internal PopPost(WorkSpace space) : base(space, "PopRecord", "PurchaseRecord", () => new PopItem(space)) { }
    }

    /// <summary>Stock movements: each line is a stock transaction of an existing stock item.</summary>
    public class StockPost
    {
        private readonly WorkSpace _space;

        internal StockPost(WorkSpace space)
        {
            _space = space;
            Header = new StockRecord(space);
            Items = new PostItems(() => new StockTran(space));
        }

        public StockRecord Header { get; }

        public PostItems Items { get; }

        /// <summary>
        /// Only the StockTran lines are written here; the stock record's quantities are left
        /// unchanged, unlike Sage 50, where posting stock movements updates the item's stock
        /// levels.
        /// </summary>
        public bool Update()
        {
            object code = Header.Fields["STOCK_CODE"];
            if (!_space.Exists("StockRecord", "STOCK_CODE", code))
                return false;
            foreach (sdoRecord line in Items.Lines)
            {
                line.Fields["STOCK_CODE"] = code;
                line.Update();
            }
            return true;
        }
    }

    public class Company
    {
        internal Company(string name) { Name = name; }

        public string Name { get; }
    }

    public interface Companies
    {
        int Count { get; }
        object MoveFirst();
        object MoveNext();
    }

    /// <summary>The companies are the folders under the store root.</summary>
    public class CompaniesClass : Companies
    {
        private readonly string[] _names = Directory.Exists(Environment.GetEnvironmentVariable(WorkSpace.StoreRootVariable) ?? string.Empty)
            ? Directory.GetDirectories(Environment.GetEnvironmentVariable(WorkSpace.StoreRootVariable)).Select(Path.GetFileName).ToArray()
            : new string[0];
        private int _position;

        public int Count => _names.Length;
        public object MoveFirst() { _position = 0; return Current(); }
        public object MoveNext() { _position++; return Current(); }
        private object Current() => _position < _names.Length ? new Company(_names[_position]) : null;
    }
}
