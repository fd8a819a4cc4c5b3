// Namespaces that files of this part name in using directives but take no type from; no part declares them.
namespace Pelrobex.Utils.OM.Criteria { }
namespace Pelrobex.Resources.Logging { }
namespace Pelrobex.VBScriptParser { }
namespace Pelrobex.Security.Cryptography { }
namespace Pelrobex.Utils.BusinessLogic { }
