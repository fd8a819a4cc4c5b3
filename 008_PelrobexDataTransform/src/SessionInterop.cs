/*
 * COM-visible entry point that builds an audit error report for a job instance. SendErrorReport
 * binds a session for the calling thread, loads the job definition by id and runs the report
 * generator. Any exception is logged instead of reaching the COM caller, and the session is
 * unbound in every case.
 */
using System;
using System.Runtime.InteropServices;

using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Data.Dialect;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Xml;
using Pelrobex.Data.Transform.Audit;

namespace Pelrobex.Data.Transform
{
	[Guid("6AE6C4CA-CDE3-49eb-ADFF-8B5071F4138A")]
	[ProgId("PelrobexTfmCtl.SessionInterop")]
	[ComVisible(true), ClassInterface(ClassInterfaceType.None)]
	public class SessionInterop: ISessionInterop
	{
		public void SendErrorReport(string jobId, int instanceId, int errorCount)
		{
			try
			{
				OpenSessionBuilderFactory();

				JobDefinition.JobDefinition source;
				source = JobDefinition.JobDefinitionLoader.OpenJobDefinition(jobId);

				AuditReportGenerator generator = new AuditReportGenerator();
				generator.GeneratorAuditReport(source, instanceId, errorCount);
			}
			catch(Exception x)
			{
				UnhandledExceptionLogger.WriteExceptionToLog(x);
			}
			finally
			{
				ThreadStaticSessionBuilder.UnbindSession();
			}
		}

		private void OpenSessionBuilderFactory()
		{
			// A non-HTTP builder is requested only when no current builder is set. The thread
			// session is bound on every call, and the finally block in SendErrorReport unbinds it.
			if(SessionBuilderFactory.CurrentBuilder == null)
			{
				SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp);
			}

			ThreadStaticSessionBuilder.BindSession();
		}
	}
}
