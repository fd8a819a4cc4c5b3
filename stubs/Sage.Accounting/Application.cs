// Stand-in for Sage 200's Sage.Accounting.Application and Company (the Sage 200 SDK is a host these machines lack):
// the companies are the folders under $SAGE200_STORE_ROOT; making one active points the object store at its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sage.ObjectStore;

namespace Sage.Accounting
{
    public partial class Application
    {
        private Company _activeCompany;

        public List<Company> Companies => Directory.Exists(ObjectStoreFiles.Root)
            ? Directory.GetDirectories(ObjectStoreFiles.Root).Select(d => new Company { Name = Path.GetFileName(d) }).ToList()
            : new List<Company>();

        public Company ActiveCompany
        {
            get => _activeCompany;
            set
            {
                _activeCompany = value;
                ObjectStoreFiles.CompanyFolder = value == null ? null : Path.Combine(ObjectStoreFiles.Root, value.Name);
            }
        }

        public static string ActiveUserName => Environment.UserName;

        public static int ActiveUserNumber => 1;

        public void Disconnect()
        {
            ActiveCompany = null;
        }

        /// <summary>The SDK builds its object-store metadata here; the stand-in's store needs none.</summary>
        private static void InitialiseObjectStoreMetaData()
        {
        }
    }

    public partial class Company
    {
        public string Name { get => (string)GetValue("Name"); set => SetValue("Name", value); }

        /// <summary>The company's sales ledger: its customers.</summary>
        public CompanySalesModule SalesModule => new CompanySalesModule();
    }

    public class CompanySalesModule
    {
        public Sage.Accounting.SalesLedger.Customers Customers => new Sage.Accounting.SalesLedger.Customers();

        /// <summary>The sales ledger's settings: the stored ones, or a new company's.</summary>
        public Sage.Accounting.SalesLedger.SalesLedger Ledger => ObjectStoreFiles.Load(typeof(Sage.Accounting.SalesLedger.SalesLedger))
            .Cast<Sage.Accounting.SalesLedger.SalesLedger>().FirstOrDefault() ?? new Sage.Accounting.SalesLedger.SalesLedger();
    }
}

namespace Sage.Accounting.TaxModule
{
    public partial class FinancialCurrency
    {
        /// <summary>The company's base currency: the stored currency so marked, or none.</summary>
        public static FinancialCurrency CoreCurrency => ObjectStoreFiles.Load(typeof(FinancialCurrency)).Cast<FinancialCurrency>()
            .FirstOrDefault(c => c["IsBaseCurrency"] is bool b && b) ?? new FinancialCurrency();
    }
}

namespace Sage.Accounting.SalesLedger
{
    public partial class Customer
    {
        /// <summary>The SDK copies the account's country to its addresses; the stand-in's store keeps both as set.</summary>
        public void ValidateCountryCodes()
        {
        }

        /// <summary>With the ledger's GenerateAccountReference set, a new account without a reference gets one made from
        /// its name (letters and digits, at most eight) that no stored customer has.</summary>
        public override void Update()
        {
            if (string.IsNullOrEmpty(Reference as string) && new CompanySalesModule().Ledger.GenerateAccountReference)
            {
                var stored = new HashSet<string>(ObjectStoreFiles.Load(GetType()).Select(c => c["Reference"] as string), StringComparer.OrdinalIgnoreCase);
                string stem = new string(((string)Name ?? "").Where(char.IsLetterOrDigit).Take(8).ToArray()).ToUpperInvariant();
                string reference = stem;
                for (int n = 1; reference.Length == 0 || stored.Contains(reference); n++)
                {
                    reference = stem.Substring(0, Math.Min(stem.Length, 8 - n.ToString().Length)) + n;
                }
                Reference = reference;
            }
            base.Update();
        }
    }

    /// <summary>The sales ledger's settings (kept in the store like any business object).</summary>
    public partial class SalesLedger : Sage.Accounting.TradeLedger.TradeLedger
    {
        public SalesLedger(params object[] args) : base(args) { }

        public bool GenerateAccountReference { get => (bool)GetValue("GenerateAccountReference", typeof(bool)); set => SetValue("GenerateAccountReference", value); }

        /// <summary>The finance charges of the company (the stored ones, found through the collection's query).</summary>
        public Sage.Accounting.PriceBook.FinanceCharges OrganisationFinanceCharges => new Sage.Accounting.PriceBook.FinanceCharges();
    }
}
