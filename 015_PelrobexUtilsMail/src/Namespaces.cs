// Namespaces that files of this part import and that hold none of the types they use in this build
// (the resources are MailRsrc in Pelrobex.Utils.Mail, the enums in Pelrobex.Resources).
namespace Pelrobex.Utils.Mail.Resources { }
namespace Pelrobex.Constants { }
namespace Pelrobex.Data.Model.OM { }
