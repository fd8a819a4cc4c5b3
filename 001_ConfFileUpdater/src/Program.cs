using System;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Update;
using Autofac;
using Autofac.Multitenant;
using MediatR;
using NHibernate;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Scripting.Eval.VbScript;

namespace ConfFileUpdater
{
  class Program
  {
    static void Main(string[] args)
    {
      Console.WriteLine("Enter Job Id: ");
      string jobId = Console.ReadLine().Trim();
      try
      {
        // An empty or blank id skips the lookup and prints nothing.
        if (!string.IsNullOrEmpty(jobId))
        {
          // Single quotes in the id are doubled so that an apostrophe stays inside the SQL string
          // literal.
          using (DataTable dt = new PelrobexDataUtils().RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE + " where " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID + "='" + jobId.Replace("'", "''") + "'"))
          {
            if (dt.Rows.Count > 0)
            {
              UpdateConfFile(jobId, dt.Rows[0][GlobalResources.SESSION_TABLE_JOBTABLE_DESC].ToString());
            }
            else
            {
              Console.WriteLine(string.Format("Job [{0}] is not valid.", jobId));
            }
          }
        }
      }
      catch (Exception e)
      {
        Console.WriteLine("Error - " + e.Message);
      }

      // This waits for a key so the console stays open to show the result.
      Console.ReadLine();
    } // end main

    private static void UpdateConfFile(string jobId, string description)
    {
      JobDefinitionLoader jobDefinitionLoader = CreateJobDefinitionLoader();
      JobDefinition def = jobDefinitionLoader.OpenJobDefinition(jobId).GetAwaiter().GetResult();
      // The definition is only changed and saved when the id it carries matches the entered id.
      // Otherwise nothing is written.
      if( jobId == def.JobId)
      {
        // A record's or field's hash names its data nodes in every transform that shares it (a child transform's records
        // and fields keep their parent's hashes), so each hash gets one new value across the job, made as the engine makes
        // hashes: an XML name that nothing else in the job uses.
        var restamped = new System.Collections.Generic.Dictionary<string, string>();
        Func<string, string> restamp = hash => restamped.TryGetValue(hash, out string newHash) ? newHash : restamped[hash] = def.GenerateHash();
        // Loop through all transforms
        foreach (TransformDefinition transform in def)
        {
          transform.SetAttribute(GlobalResources.XML_GENERIC_HASHCODE_ID, restamp(transform.HashCode));
          // Loop through all transform records
          foreach (TransformRecordDefinition record in transform)
          {
            record.SetAttribute(GlobalResources.XML_GENERIC_HASHCODE_ID, restamp(record.HashCode));
            // Loop through all transform fields
            foreach (TransformRecordField field in record)
            {
              field.SetAttribute(GlobalResources.XML_GENERIC_HASHCODE_ID, restamp(field.HashCode));
            }
          }
        }

        // The loader stores the definition's name as the job's description: the stored description is kept.
        def.JobName = description;
        // The definition is saved once, after every transform, record and field has been stamped.
        jobDefinitionLoader.SaveDefinition(def).GetAwaiter().GetResult();

        Console.WriteLine(string.Format("Job [{0}] successfully updated.", jobId));
      }
      else
      {
        Console.WriteLine(string.Format("Mismatch between Config File Job Id [{0}] and DB Job Id [{1}]. Rectify then re-run. Program will exit.", jobId, def.JobId));
      }
    }// end method

    /// <summary>
    /// The loader over the repository's MediatR handlers and one session of the configured database, registered as the
    /// engine registers them, with the engine's VBScript stub builder and validator that a save with TRANSLATEDVBSCRIPT
    /// set runs.
    /// </summary>
    private static JobDefinitionLoader CreateJobDefinitionLoader()
    {
      var builder = new ContainerBuilder();
      builder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>().SingleInstance();
      builder.Register(c => new ConfigurationServices(new FileSystem(), c.Resolve<IConfigurationProvider>()));
      builder.RegisterType<StaticMultitenantStrategy>().As<ITenantIdentificationStrategy>().SingleInstance();
      builder.RegisterType<TenantProvider>().As<ITenantProvider>().SingleInstance();
      builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>();
      builder.Register(c => SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp, c.Resolve<ITenantProvider>(), c.Resolve<IConfigurationProvider>()).OpenSession())
        .As<ISession>().SingleInstance();
      builder.RegisterAssemblyTypes(typeof(IMediator).Assembly).AsImplementedInterfaces();
      builder.RegisterAssemblyTypes(typeof(HibernateRepository).Assembly).AsClosedTypesOf(typeof(IRequestHandler<,>)).AsImplementedInterfaces();
      builder.RegisterType<NHibernateQueryModelCache>();
      builder.RegisterType<HibernateRepository>();
      builder.RegisterType<UserRolePermissionHelper>();
      builder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(IPipelineBehavior<,>));
      builder.Register<ServiceFactory>(ctx =>
      {
        var context = ctx.Resolve<IComponentContext>();
        return t => context.Resolve(t);
      });
      IContainer container = builder.Build();

      IMediator mediator = container.Resolve<IMediator>();
      ConfigurationServices configurationServices = container.Resolve<ConfigurationServices>();
      // Definitions of an earlier version are upgraded on open; steps that need connectors or metadata are not served here.
      return new JobDefinitionLoader(mediator, () => new JobDefinitionUpdater(null, null, null, configurationServices, mediator), configurationServices,
        () => new VBScriptExpressionStubBuilder(mediator), () => new VBScriptCompilationValidator());
    }
  }
}
