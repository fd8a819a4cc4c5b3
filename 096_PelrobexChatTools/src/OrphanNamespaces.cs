// Namespaces that files of this part import and that hold none of the types they use in this build:
// declared empty here so the directives resolve. Nothing is defined in them.
namespace Pelrobex.Chat.Tools.Tools.Apis { }
namespace Pelrobex.Connectors.Model { }
namespace Pelrobex.Data.Model.EntityDTO { }
namespace Pelrobex.InternalServices.DataService.Client.Model { }
namespace Pelrobex.InternalServices.MetaData.Client.Model.Call { }
namespace Pelrobex.InternalServices.MetaData.Client.Model.Object { }
