/*
 * Combines four function loaders into one lookup surface: custom scripts, inline functions,
 * standard functions and connector functions, in that order. Lookups scan the loaders in order and
 * return the first name match, ignoring case, so an earlier loader's function hides a later one
 * with the same name. Saves and deletes go to the first loader whose collection implements
 * IEditableFunctions.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
	using System.Linq;

	// local namespaces
	using Utils;
	using Utils.Services;
	using Utils.Data;
	using Utils.Reflection;
	using Connectors;
	using Connectors.Runtime;
	using Data.Model;
	using Data.Transform;
	using Data.Transform.Webservices;
	using Scripting.Common.Loader;
	using Scripting.Parse;
	using Scripting.Common.Model;

	public class FunctionCollections : FunctionCollectionLoader
	{
		/// <summary>
		/// Builds the loaders itself. The inline loader gets an AuditProxy as audit controller and
		/// null for the HTTP connection, evaluator factory and connector lookup, and connector
		/// functions come from the design-time loader.
		/// </summary>
		internal FunctionCollections(
			ConnectorFactoryInstance connectorInstance,
			bool designMode,
			MediatR.IMediator mediator,
			ConfigurationServices configurationServices,
			IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory) : base
				(
				new IFunctionLoader[]
				{
					new CustomScriptLoader(mediator),
					new InlineFunctionLoader(
						new AuditProxy(), 
						null,
						null,
						mediator,
						null,
						configurationServices,
						managedDatabaseConnectionFactory
						),
					new StandardFunctionLoader(),
					new ConnectorFunctionDesignTimeLoader(connectorInstance, configurationServices, mediator),
				},
				designMode
				)
		{
			
		}

		public FunctionCollections(
			CustomScriptLoader customFunctionLoader,
			InlineFunctionLoader inlineFunctionLoader,
			StandardFunctionLoader standardFunctionLoader,
			ConnectorFunctionLoader connectorFunctionLoader,
			bool designMode)
			: base(new IFunctionLoader[] { customFunctionLoader, inlineFunctionLoader, standardFunctionLoader, connectorFunctionLoader }, designMode)
		{
			
		}

		/// <summary>
		/// Every function of the loaders, in loader order, with the loader it comes from.
		/// </summary>
		public IEnumerable<(IFunction Function, IFunctionLoader Loader)> AllFunctions()
		{
			return FunctionLoaders.SelectMany(l => l.FunctionCollection.Functions.Select(f => (f, l)));
		}

		public bool FunctionExists(string functionName)
		{
			return (GetFunction(functionName) != null);
		}

		public IFunction GetFunction(string functionName)
		{
			functionName = functionName.ToLowerInvariant();
			// Both sides are lowered with the invariant culture, so the match ignores case; a null
			// result means no loader has the name.
			return FunctionLoaders.SelectMany(l => l.FunctionCollection.Functions).FirstOrDefault(k => k.Name.ToLowerInvariant() == functionName);
		}

		public void DeleteFunction(IFunction function)
		{
			var functionCollection = GetEditableCollection();
			if (functionCollection == null)
			{
				return;
			}
			functionCollection.Delete(function);
		}

		public void Save(IFunction function)
		{
			// The duplicate check covers only non-dynamic collections, queried through each
			// collection's indexer; dynamic collections are not checked here.
			ExceptionExtensions.Check<DuplicateFunctionException>(
				!FunctionLoaders.Any(
					l => !l.FunctionCollection.IsDynamic && l.FunctionCollection[function.Name] != null), 
				VBScriptParserRsrc.FUNCTION_ALREADY_DEFINED,
				function.Name);

			var functionCollection = GetEditableCollection();
			// With no editable collection the save is skipped silently, just as DeleteFunction
			// skips a delete.
			if (functionCollection == null)
			{
				return;
			}
			functionCollection.AddSave(function);
		}

		private IEditableFunctions GetEditableCollection()
		{
			// The runtime type of each collection is tested, and the first loader whose collection
			// qualifies is used.
			var functionCollectionLoader = FunctionLoaders.FirstOrDefault(f => ObjectLoaderProvider.IsAssignable<IEditableFunctions>(f.FunctionCollection.GetType()));
			if (functionCollectionLoader == null)
			{
				return null;
			}
			return functionCollectionLoader.FunctionCollection as IEditableFunctions;
		}
	}
}
