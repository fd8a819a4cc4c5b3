// Namespaces that files of this part import and that hold none of the types they use in this build:
// declared empty here so the directives resolve. Nothing is defined in them.
namespace Pelrobex.Data.Transform.HttpListener.Interpreter { }
namespace Pelrobex.Data.Transform.HttpListener.Properties { }
namespace Pelrobex.Data.Transform.Migrations.HttpListener { }
namespace Pelrobex.Reflection { }
namespace Pelrobex.Data.Access { }
namespace Pelrobex.Authorization.OpenIdDict.Utils.Auth { }
namespace Pelrobex.Authorization.OpenIdDict.Utils.Extensions { }
