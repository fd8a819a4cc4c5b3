using Autofac;

using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition.Data;
using Pelrobex.Log;

namespace Pelrobex.InternalServices.MetaData
{
    public partial class AutofacBusinessModule
    {
        /// <summary>
        /// Presenters are used at design time, outside any job run, so the audit controller is
        /// made in design mode with no job id or instance; it logs nowhere.
        /// </summary>
        private void RegisterAuditController(ContainerBuilder builder)
        {
            builder.RegisterType<TransformAuditController>().As<ITransformAuditController>()
                .WithParameter("jobId", string.Empty)
                .WithParameter("instanceId", 0L)
                .WithParameter("uniqueClientId", string.Empty)
                .WithParameter("designMode", true)
                .InstancePerLifetimeScope();
            builder.RegisterType<RunTimeTraceWriter>().As<ITraceWriter>().SingleInstance();
            builder.RegisterType<NullLogger>().As<ILogPersister>().SingleInstance();
        }
    }
}
