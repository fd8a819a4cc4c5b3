/*
 * Loads the InlineFunctions object by name from Pelrobex.Functions through ObjectLoaderProvider.
 * It exposes that object both as the function object and, through InlineFunctionCollection, as a
 * list of its public methods. A transaction set on this loader is forwarded to the same object.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
	using System;

	// local namespaces
	using Utils;
	using Utils.Services;
	using Utils.Data;
	using Utils.Reflection;
	using Data.Transform;
	using Data.Transform.Webservices;
	using Scripting.Common.Model;
	using Connectors;

	public class InlineFunctionLoader : IFunctionLoader, IAcceptTransaction
	{
		private IAcceptTransaction _inlineFunctions;
		private InlineFunctionCollection _inlineFunctionCollection;

		public FunctionLoadType LoadType { get; } = FunctionLoadType.AsObject;

		public InlineFunctionLoader(
			ITransformAuditController auditController,
			HttpConnection httpConnection,
			IVbScriptEvaluatorFactory scriptEvaluatorFactory,
			MediatR.IMediator mediator,
			ICustomConnectorLookup customConnectorLookup,
			ConfigurationServices configurationServices,
			IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
		{
			// The cast throws if the loaded object does not implement IAcceptTransaction; the
			// object is created once per loader instance.
			_inlineFunctions = (IAcceptTransaction)InlineFunctions(auditController, 
				httpConnection, 
				scriptEvaluatorFactory, 
				mediator,
				customConnectorLookup,
				configurationServices,
				managedDatabaseConnectionFactory);

			// The collection reflects over this same object, so the listed functions are methods
			// of the object that receives the transaction.
			_inlineFunctionCollection = new InlineFunctionCollection(_inlineFunctions);
		}

		public object FunctionObject
		{
			get { return _inlineFunctions; }
		}

		public IFunctionCollection FunctionCollection
		{
			get
			{
				return _inlineFunctionCollection;
			}
		}

		public Transaction Transaction
		{
			// No state is kept here; reads and writes go straight to the loaded object.
			get { return _inlineFunctions.Transaction; }
			set { _inlineFunctions.Transaction = value; }
		}

		// The InlineFunctions object is loaded by name through the object loader.
		private static object InlineFunctions(
			ITransformAuditController auditController,
			HttpConnection httpConnection,
			IVbScriptEvaluatorFactory scriptEvaluatorFactory,
			MediatR.IMediator mediator,
			ICustomConnectorLookup customConnectorLookup,
			ConfigurationServices configurationServices,
			IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
		{
			var objectLoaderProvider = new ObjectLoaderProvider(configurationServices);
			// The seven dependencies are handed over as one object array in the order of this
			// method's parameters.
			return objectLoaderProvider.LoadObject<object>("Pelrobex.Functions", "Pelrobex.Functions.InlineFunctions", new object[] { auditController, httpConnection, scriptEvaluatorFactory, mediator, customConnectorLookup, configurationServices, managedDatabaseConnectionFactory });
		}
	}
}
