// Namespaces that the Sage 200 import classes name in a using but whose types live elsewhere.
namespace Pelrobex.Resources.Sage200 { }
namespace Pelrobex.ResourcesUnified { }
namespace Pelrobex.Data.ObjectStore { }
namespace Pelrobex.Data.Model.Basket { }
namespace Pelrobex.Connectors.Sage200 { }
namespace Pelrobex.Connectors45.Sage200.Loops { }
namespace Pelrobex.Connectors45.Sage200.Logging { }
// Sage 200 SDK namespaces named in usings whose types the imports do not use (an empty namespace of a referenced
// stand-in would not be seen, so they are declared here).
namespace Sage.Manufacturing.Accounts { }
namespace Sage.Accounting.BankAccount { }
namespace Sage.Accounting.SOP.Base { }
namespace Sage.Accounting.ProjectCosting.Billing { }
namespace Sage.Accounting.DocumentProcessor { }
namespace Sage.Reporting.Model.Enums { }
namespace Sage.Common.ExceptionHandling { }
namespace Sage.Common.Metadata { }
namespace Sage.Accounting.Exceptions.Common.Objects { }
namespace Sage.Accounting.PersistentObjects { }
namespace Sage.Accounting.PurchaseOrderProcessing { }
namespace Sage.Manufacturing.BusinessObjects.Resources { }
namespace Sage.Accounting.Sales { }
namespace Sage.Accounting.Exceptions.SalesLedger { }
namespace Sage.Accounting.Setup { }
namespace Sage.Common.Syscon { }
namespace Sage.Accounting.Exceptions.TSE { }
namespace Sage.Utils { }
namespace Sage.Accounting.VAT { }
namespace Sage.Manufacturing.BusinessObjects.WorkOrders { }
namespace Sage.Utils.Engine.Reporting { }
namespace Sage.Common.Utilities { }
namespace Sage.Utils.Diagnostics { }
namespace Sage.Accounting.Exceptions.Common.Objects.Views { }
namespace Sage.Accounting.Exceptions.TSE.Objects { }
namespace Sage.Accounting.Exceptions.TSE.DataAccess { }
namespace Sage.Manufacturing.Accounts.Business { }
namespace Rlb_Account { }
namespace Rlb_AccountStatus { }
namespace Rlb_TaxType { }
namespace Rlb_Number { }
namespace Rlb_Date { }
namespace SlxErrorLogger { }

// Enums PLSupplier imports with `using static` and uses no member of.
namespace Pelrobex.Resources
{
    internal enum eERPImportPhase { }
    internal enum eERPImportType { }
    internal enum eExportType { }
    internal enum eLogEvent { }
    internal enum eOSFilterOp { }
    internal enum ePeriodType { }
    internal enum eTransformJobSource { }
}
