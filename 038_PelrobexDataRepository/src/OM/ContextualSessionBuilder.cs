using NHibernate;
using NHibernate.Context;
using Pelrobex.Tenancy.Model;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Repository.OM
{
    /// <summary>
    /// Missing class (the WebForms site's Global builds it and binds a session per request): the HTTP-request
    /// session context of the tenant-aware builders, as 090's older ContextualSessionBuilder does for its base.
    /// </summary>
    public class ContextualSessionBuilder : SessionBuilderBase
    {
        public ContextualSessionBuilder(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider) : base(tenantProvider, configurationProvider) { }

        protected override SessionBuilderType BuilderType => SessionBuilderType.HttpContextual;

        public override ISession CurrentSession => GetSessionFactory().GetCurrentSession();

        /// <summary>Opens a session from the current builder and binds it to the request.</summary>
        public static void BindSession(object context)
        {
            CurrentSessionContext.Bind(SessionBuilderFactory.CurrentBuilder.OpenSession());
        }

        /// <summary>Flushes and closes the request's session; nothing happens when none is bound.</summary>
        public static void UnbindSession(object context)
        {
            var session = CurrentSessionContext.Unbind(SessionBuilderFactory.CurrentBuilder.GetSessionFactory());
            if (session == null)
                return;
            try
            {
                session.Flush();
            }
            finally
            {
                session.Close();
            }
        }
    }
}
