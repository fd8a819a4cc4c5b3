// Namespaces that files of this part import and that hold none of the types they use in this build:
// declared empty here so the directives resolve. Nothing is defined in them.
namespace LorveVel { }
namespace RealUtll { }
namespace Pelrobex.Connectors.ConnectorStructureServices { }
namespace Pelrobex.Connectors.Entities { }
namespace Pelrobex.Data.DatabaseUtilities { }
namespace Pelrobex.Data.Transform.DefaultFeatures.Audit { }
namespace Pelrobex.Data.Transform.Interfaces { }
namespace Pelrobex.Data.Transform.Properties { }
namespace Pelrobex.Exceptions { }
namespace Pelrobex.Functions { }
namespace Pelrobex.Globalisation { }
namespace Pelrobex.Jobdata.Entities { }
namespace Pelrobex.JobDefinition.Editor { }
namespace Pelrobex.JobDefinition.Implementation { }
namespace Pelrobex.JobDefinition.RealFileSystem { }
namespace Pelrobex.Resources.Enum.Jobs { }
namespace Pelrobex.Scripting.Eval.VbScript.Providers { }
namespace Pelrobex.Scripting.Eval.VbScript.Runtime { }
namespace Pelrobex.Utils.Common { }
namespace Pelrobex.Utils.Concurrency { }
namespace Pelrobex.Utils.Concurrency.Locking { }
namespace Pelrobex.Utils.Converters { }
namespace Pelrobex.Utils.DataModel { }
namespace Pelrobex.Utils.Diagnostics { }
namespace Pelrobex.Utils.File { }
namespace Pelrobex.Utils.Files { }
namespace Pelrobex.Utils.Http { }
namespace Pelrobex.Utils.Job { }
namespace Pelrobex.Utils.Log { }
namespace Pelrobex.Utils.Retry { }
namespace Pelrobex.Utils.Web.Mime { }
namespace Pelrobex.Utils.Xml.Serialisation { }
// Webservice/ErrorHandler.ExceptionAndFactories.cs aliases Helper from here and never uses it: an empty class lets the alias resolve.
namespace Pelrobex.Utils.Xml.Soap { internal static class Helper { } }
namespace Pelrobex.Utils.Xml.XSLT { }
