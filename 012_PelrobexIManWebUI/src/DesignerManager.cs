/*
 * Holds the data-service client and the VBScript expression evaluator for one designer instance,
 * creating each lazily and reusing it afterwards. Dispose releases the client's session.
 * MetaPresenterService hands out the shared presenter instance that the evaluator's parser is
 * built from, loaded for the current user's culture.
 */
using Autofac;
using Autofac.Integration.Web;
using Pelrobex.Connectors.Service;
using Pelrobex.DataService.Client;
using Pelrobex.DataService.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Membership;
using Pelrobex.Scripting.Eval.VbScript;
using System;
using System.Web;

namespace Pelrobex.IManWebUI
{
    public class DesignerManager : IDisposable
    {
        private IIntManDataService _dataServiceClient;
        private VBScriptExpressionEvaluator _expressionEvaluator;

        public IIntManDataService DataServiceProxy
        {
            // The client is created on first access. Until then Dispose has no session to close.
            get { return _dataServiceClient ?? (_dataServiceClient = new ClientProxy()); }
        }

        public IConnectorMetaPresenter MetaPresenterService
        {
            get { return PresenterClientProxy.Instance; }
        }

        public VBScriptExpressionEvaluator VBScriptExpressionEvaluator
        {
            get
            {
                // The evaluator is built once, with the culture of the current user at first
                // access; a later culture change does not rebuild it.
                // The parser's mediator and settings come from the site's container, as the pages' own do.
                var scope = ((IContainerProviderAccessor)HttpContext.Current.ApplicationInstance).ContainerProvider.RequestLifetime;
                return _expressionEvaluator ?? (_expressionEvaluator =
                    new VBScriptExpressionEvaluator(new VBScriptParser(MetaPresenterService.GetLoadedInstance(MembershipHelper.CurrentUserCulture().Name),
                        scope.Resolve<MediatR.IMediator>(), scope.Resolve<Pelrobex.Utils.Services.ConfigurationServices>())));
            }
        }
        #region "Dispose"

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_expressionEvaluator != null)
                {
                    try { _expressionEvaluator = null; }
                    catch (Exception) { }
                }
                if (_dataServiceClient != null)
                {
                    // Only a client that was actually created is closed. The field is cleared so
                    // that a second Dispose call does not close the session again.
                    _dataServiceClient.CloseSession();
                    _dataServiceClient = null;
                }
            }
        }

        ~DesignerManager()
        {
            // The finalizer passes false, so no managed field is touched and no session is closed
            // from here.
            Dispose(false);
        }

        #endregion
    }
}
