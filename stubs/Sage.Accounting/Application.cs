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

        public string ActiveUserName => Environment.UserName;

        public int ActiveUserNumber => 1;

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

        public dynamic Ledger { get; set; }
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
    }
}
