// Namespaces that the Sage 200 import classes name in a using but whose types live elsewhere.
namespace Pelrobex.Utilities { }
namespace Pelrobex.Logging { }
namespace Pelrobex.Resources.ERP { }
namespace Pelrobex.Data.DataSource { }
