using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Event;
using NHibernate.Exceptions;
using NHibernate.Mapping;
using NHibernate.Tool.hbm2ddl;
using NHibernate.Type;


using Pelrobex.Utils.Entities;
using Pelrobex.Utils;
using NHibernate.Context;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Fluent Configurator
    /// </summary>
    public class FluentConfigurator
    {

        /// <summary>
        /// Cache file in the config directory. Deleting it forces a rebuild from the mappings on
        /// the next call.
        /// </summary>
        private const string SERIALISED_CONFIG = "serflu.cfg";

        // The cache file is written with BinaryFormatter, which serialises NHibernate's configuration on .NET Framework
        // only (on .NET 10 System.Type is not serialisable): there the configuration is built each time.
#if NETFRAMEWORK
        private const bool CACHE_CONFIGURATION = true;
#else
        private const bool CACHE_CONFIGURATION = false;
#endif

        static string SerializedConfiguration
        {
            get
            {
                return Path.Combine(ConfigurationUtil.ConfigDirectory(), SERIALISED_CONFIG);
            }
        }

        /// <summary>
        /// When the cache file exists it is used as is. Mapping or connection string changes take
        /// effect only after RebuildConfiguration runs or the file is removed.
        /// </summary>
        public static FluentConfiguration FluentConfiguration(SessionBuilderType sessionBuilderType)
        {

            //Method variables
            FluentConfiguration configurationBuilder = null;

            //Attempt to serialise the configuration
            try
            {
                //validate we need to rebuild
                if (CACHE_CONFIGURATION && File.Exists(SerializedConfiguration))
                {
                    //Instantiate read from file
                    NHibernate.Cfg.Configuration cfg = null;

                    // An ArgumentException while reading is replaced by an admin-console message,
                    // without the original as inner exception. A SerializationException falls
                    // through to the outer catch and triggers a rebuild.
                    try
                    {
                        //Deserialise the file and cast it back into a Configuration object
                        using (Stream streamFromFile = System.IO.File.OpenRead(SerializedConfiguration))
                        {
                            var deserialiser = new BinaryFormatter();
                            cfg = deserialiser.Deserialize(streamFromFile) as NHibernate.Cfg.Configuration;
                        }

                    }
                    catch (ArgumentException)
                    {
                        throw new ArgumentException("Database setup cannot be de-serialized, you may need to re-save the settings in the admin console."); 
                    }
                    //Serialise the fluent config
                    configurationBuilder = Fluently.Configure(cfg);
                }
                else //Rebuild the configuration
                {

                    configurationBuilder = RebuildConfigurationInternal();
                }
            }
            catch(System.Runtime.Serialization.SerializationException)
            {
                // An unreadable or incompatible cache file is rebuilt and overwritten.
                configurationBuilder = RebuildConfigurationInternal();
            }
            
            
            //Add the caching strategy to the session builder
            switch (sessionBuilderType)
            {
                // The current-session context is chosen per builder type. Any other type gets the
                // configuration back with no context set.
                case SessionBuilderType.HttpContextual:
                    {
                        return configurationBuilder.CurrentSessionContext("web");
                    }
                case SessionBuilderType.WcfContextual:
                    {
                        return configurationBuilder.CurrentSessionContext("wcf_operation");
                    }
                case SessionBuilderType.ThreadStatic:
                    {
                        return configurationBuilder.CurrentSessionContext<ThreadStaticSessionContext>();
                    }
            }

            return configurationBuilder;
        }


        /// <summary>
        /// Rebuild the configuration, avoid the need to recompile
        /// </summary>
        public static void RebuildConfiguration()
        {
            // The returned builder is discarded; this runs only to rewrite the cache file.
            RebuildConfigurationInternal();
        }


        /// <summary>
        /// Rebuild the configuration, avoid the need to recompile
        /// </summary>
        private static FluentConfiguration RebuildConfigurationInternal()
        {

            //Retruve the connection string
            string connectOut = Encryption.DecryptString(ConfigurationUtil.DBConnectionStringDotNet(), string.Empty) + ";MultipleActiveResultSets=False";

            //Output the connection string
            MsSqlConfiguration configurer = 
                MsSqlConfiguration
                .MsSql2012.ConnectionString(connectOut)
                .Dialect<MsSql2012Dialect>();
            

            //Generate the configuration
            FluentConfiguration cfg = Fluently.Configure()
            .Database(configurer)
            .Mappings(m => m.FluentMappings.AddFromAssemblyOf<Lookup>()
                                           .Conventions.AddFromAssemblyOf<EnumConvention>()
                                           .Conventions.Add<NotNullConvention>()
                                           .Conventions.Add<DefaultValueConvention>())
             .ExposeConfiguration(c => c.SetProperty("sql_exception_converter", typeof(SqlExceptionConverter).AssemblyQualifiedName));

            //Serialize the configuration
            if (CACHE_CONFIGURATION)
            using (Stream streamInto = System.IO.File.OpenWrite(SerializedConfiguration))
            {
                BinaryFormatter serialiser = new BinaryFormatter();

                // BuildConfiguration evaluates the mappings here. The written Configuration
                // includes the sql_exception_converter setting, so cached loads keep
                // SqlExceptionConverter.
                NHibernate.Cfg.Configuration builtConfiguration = cfg.BuildConfiguration();
                serialiser.Serialize(streamInto, builtConfiguration);
                cfg = Fluently.Configure(builtConfiguration);
            }

            

            return cfg;
        }


   
    }
}
