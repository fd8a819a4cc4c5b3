/*
 * Runs one named transform coordinator from the command line: builds an Autofac container,
 * resolves the coordinator named by the first argument, calls Process, and maps the outcome to an
 * exit code. Console colour marks each stage and is restored afterwards, and any exception is
 * logged, reported in red and turned into a runtime-error code.
 */
using System;
using Autofac;

using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Log;

namespace Pelrobex.IntManEng
{
	enum ExitCode : Int32
	{
		Success = 0,
		MissingArguments = 1,
		CouldNotInitialise = 2,
		RuntimeError = 10
	}

	class Program
	{
		private static ContainerBuilder _builder;
		private static IContainer _container;

		/// <summary>
		/// Returns 0 on success, 1 when the first argument is absent or empty, and 10 when any
		/// exception escapes.
		/// </summary>
		static Int32 Main(string[] args)
		{
			var originalColour = Console.ForegroundColor;
			int ret = (Int32) ExitCode.Success;

			try
			{
				if (args.Length == 0 || String.IsNullOrEmpty(args[0]))
				{
					Console.ForegroundColor = ConsoleColor.Red;
					Console.Write(IntManEngRsrc.MISSING_ARGUMENTS);
					ret = (Int32) ExitCode.MissingArguments;
				}
				else
				{
					// dark colours in this section
					Console.ForegroundColor = ConsoleColor.DarkGray;

					var coordinatorName = args[0];

					LoadDependencies();
					// Needs the container built by LoadDependencies, and runs with the coordinator
					// name before TransformCoordinator is resolved below.
					TransformCoordinatorResolver.ResolveTransformCoordinator(_container, coordinatorName);
					TransformCoordinator transformCoordinator = _container.Resolve<TransformCoordinator>();

					Console.ForegroundColor = ConsoleColor.DarkGreen;
					Console.WriteLine(String.Format(IntManEngRsrc.INTEGRATION_STARTED, coordinatorName));

					Console.ForegroundColor = ConsoleColor.Gray;
					transformCoordinator.Process();

					Console.ForegroundColor = ConsoleColor.DarkGreen;
					Console.WriteLine(String.Format(IntManEngRsrc.INTEGRATION_SUCCESS, coordinatorName));
				}
			}
			catch (Exception ex)
			{
				// The code is set first, so the run still returns 10 if logging or console output
				// throws afterwards.
				ret = (Int32) ExitCode.RuntimeError;

				UnhandledExceptionLogger.WriteExceptionToLog(ex);
				Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine(String.Empty);
				Console.WriteLine(ex.Message);
				Console.WriteLine(String.Empty);
				Console.WriteLine(IntManEngRsrc.INTEGRATION_DID_NOT_COMPLETE);
				Console.WriteLine(IntManEngRsrc.CHECK_ERRORS_TXT);
			}
			finally
			{
				// The container is still null when arguments were missing or the build threw,
				// hence the null-conditional.
				_container?.Dispose();
				Console.ForegroundColor = originalColour;
			}

			return ret;
		}

		private static void LoadDependencies()
		{
			_builder = new ContainerBuilder();
			_builder
				.RegisterNHibernate()
				.RegisterTransformControllers()
				.RegisterVBScript()
				.RegisterNonCacheableConnectorPool()
				.RegisterInlineHttpContextFactory()
				.RegisterInstanceable()
				.RegisterHttpClient()
				.RegisterMetaData();
			// An older job is upgraded on opening (061's JobDefinitionUpdater), which takes the metadata client.
			_builder.RegisterType<ImanAdminConsole.DummyClientAuthenticationHeaderProvider>().As<Pelrobex.InternalServices.Client.IClientAuthenticationHeaderProvider>();

			// The container is assigned only if the build succeeds, so a failed build leaves
			// nothing to dispose.
			_container = _builder.Build();
			// Connectors read their system through the process-wide session builder (061's SystemConnectorLookup), as in the tools.
			Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(Pelrobex.Utils.OM.SessionBuilderType.NonHttp);
		}
	}
}
