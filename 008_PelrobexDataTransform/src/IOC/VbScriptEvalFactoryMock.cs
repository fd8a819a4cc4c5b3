/*
 * Builds a design-mode VBScriptEvaluator by hand rather than through a container, with the options
 * the caller supplies. One mediator from SetupMediatorMock is shared by the custom script loader,
 * the managed database connection factory and the connector design-time loader. One
 * ConfigurationServices instance feeds the inline and connector loaders.
 */
using System;
using MediatR;
using Moq;
using Pelrobex.Connectors;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Data.Transform.IOC
{
    public partial class VbScriptEvalFactoryMock : IVbScriptEvaluatorFactory
    {
        public VBScriptEvaluator Get(VBScriptOptions options)
        {
            // Passed to the function collections, the script engine factory and the evaluator, so
            // all three run in design mode.
            bool designMode = true;
            var auditCtlr = new AuditProxy();
            IFileSystem fileSystem = new FileSystem();
            IMediator mediator = SetupMediatorMock().Object;
            IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory =
                new ManagedDatabaseConnectionFactory(mediator);
            IConfigurationProvider cseProvider = new WindowsConfigurationProvider();
            var cses = new ConfigurationServices(fileSystem, cseProvider);

            // Stays false when the setting is absent; only MissingConfigSettingException is caught
            // here.
            bool bTranslatedVbscript = false;
            try {
                bTranslatedVbscript = Convert.ToBoolean(cseProvider.ConfigurationSetting("TRANSLATEDVBSCRIPT"));
            } catch (MissingConfigSettingException) {
                // The setting is optional.
            }

            // The same auditCtlr goes to the inline function loader and to the evaluator.
            var vbs = new VBScriptEvaluator(
                new FunctionCollections(
                    new CustomScriptLoader(mediator),
                    new InlineFunctionLoader(auditCtlr, null, null, null, null, cses, managedDatabaseConnectionFactory),
                    new StandardFunctionLoader(),
                    new ConnectorFunctionDesignTimeLoader(new ConnectorFactoryInstance(new ObjectLoaderProvider(cses)),
                        cses, mediator),
                    designMode),
                options,
                ScriptEngineFactory.Create(designMode, fileSystem, bTranslatedVbscript),
                auditCtlr,
                designMode);

            return vbs;
        }
    }
}
