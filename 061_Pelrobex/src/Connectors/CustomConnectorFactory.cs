/*
 * Finds plug-in connector assemblies in the add-in directory, registers their extenders, and hands
 * out readers, transform processes and licence details for them. The static constructor of
 * CustomConnectorFactory scans the directory once. It sorts each qualifying add-in into two shared
 * dictionaries keyed by file name without extension: one for connector extenders and one for
 * reader extenders. Later lookups, licence queries and the metadata wrapper all read from those
 * dictionaries, so an add-in that was not registered there is unknown to them. Reset clears the
 * dictionaries and scans again, and Close disposes whatever was registered.
 * MetaDataExtenderFactory separately builds built-in extenders by composing a type name from a
 * system-type enum value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Builds metadata extenders for built-in system types by naming convention, without scanning
    /// any directory.
    /// </summary>
    internal class MetaDataExtenderFactory
    {
        private const string NAMESPACE_PFX = "Pelrobex.Connectors.";
        private const string EXTENDER_OBJ_NAME_SUFFIX = "MetaDataExtender";

        /// <summary>
        /// Uses the same enum value for both the extender type name and the assembly it is loaded
        /// from.
        /// </summary>
        public static IMetaDataExtender CreateExtender(eSystemTypeEnum systemType)
        {
            return CreateExtender(systemType, systemType);
        }

        /// <summary>
        /// Lets one assembly host extenders for other system types; for example, a type part
        /// "Orders" with an assembly part "Shared" loads
        /// Pelrobex.Connectors.Shared.OrdersMetaDataExtender from assembly
        /// Pelrobex.Connectors.Shared.
        /// </summary>
        public static IMetaDataExtender CreateExtender(eSystemTypeEnum systemType, eSystemTypeEnum loadFromAssembly)
        {
            // Substring(1) drops the first character of each enum name, so only the rest of the
            // name is used; a one-character name would give an empty part.
            string transformType = systemType.ToString().Substring(1);
            string assemblyFile = loadFromAssembly.ToString().Substring(1);

            // Built as "Pelrobex.Connectors.<assembly>.<type>MetaDataExtender", which must match
            // the extender class name inside "Pelrobex.Connectors.<assembly>".
            string objectName = NAMESPACE_PFX + assemblyFile + "." + transformType + EXTENDER_OBJ_NAME_SUFFIX;
            // The assembly name has no file extension, and resolving it is left to ObjectLoader.
            string assemblyName = NAMESPACE_PFX + assemblyFile;
            
            return ObjectLoader.LoadObject<IMetaDataExtender>(assemblyName, objectName);
        }
    }

    public class CustomConnectorFactory
    {
        /// <summary>
        /// LoadAddin handles files that match this pattern.
        /// </summary>
        private const string CONNECTOR_FILE_PATTERN = "*.Connectors.*.dll";
        /// <summary>
        /// Files that match this pattern go through the DotNet45ConnectorShim path in LoadAddin45
        /// instead.
        /// </summary>
        private const string CONNECTOR_FILE_PATTERN_45 = "*.Connectors45.*.dll";
        /// <summary>
        /// LoadAddin skips files whose names start with this prefix, so built-in connector
        /// assemblies that match the file pattern are never registered as custom add-ins.
        /// </summary>
        private const string PELROBEX_CONNECTOR_PATTERN = "Pelrobex.Connectors.";
        /// <summary>
        /// Trace file that receives every add-in load exception and every missing-interface notice.
        /// </summary>
        private const string CUSTOM_ADDIN_LOG_FILE = "CustomAddinLoadLog.log";

        private static Dictionary<string, ICustomConnectorLicenseProvider> _connectorLicenseProviders;

        /// <summary>
        /// The dictionaries must exist before the scan because the load methods add to them. A
        /// missing add-in directory leaves both empty. Each load method catches its own exceptions,
        /// so one bad file does not stop the rest of the scan.
        /// </summary>
        static CustomConnectorFactory()
        {
            ConnectorExtenders = new Dictionary<string, ICustomMetaExtender>();
            ReaderExtenders = new Dictionary<string, ICustomMetaExtender>();
            
            ScanAddinDirectory();
        }

        /// <summary>
        /// Keys are add-in file names without extension. Dictionary.Add throws on a duplicate key,
        /// and the calling load method logs that and skips the entry.
        /// </summary>
        public static Dictionary<string, ICustomMetaExtender> ConnectorExtenders { get; private set; }
        public static Dictionary<string, ICustomMetaExtender> ReaderExtenders { get; private set; }

        /// <summary>
        /// Clears the dictionaries without disposing the existing extenders, then reloads from the
        /// directory and creates new extender instances.
        /// </summary>
        internal static void Reset()
        {
            ConnectorExtenders.Clear();
            ReaderExtenders.Clear();
            ScanAddinDirectory();
        }
        
        /// <summary>
        /// Creates a new instance on every call from the first exported type in the add-in that is
        /// assignable to ITransformProcess.
        /// </summary>
        public static ITransformProcess LoadTransformProcess(string assemblyName)
        {
            return LoadObjectFromConnectorAssembly<ITransformProcess>(assemblyName);
        }

        /// <summary>
        /// Works the same way as LoadTransformProcess, but for IReader.
        /// </summary>
        public static IReader LoadReader(string assemblyName)
        {
            return LoadObjectFromConnectorAssembly<IReader>(assemblyName);
        }

        /// <summary>
        /// Only CustomConnectorLoadException, which is thrown when no type implements the
        /// interface, is turned into null; any other exception reaches the caller.
        /// </summary>
        public static ICustomConnectorLicenseProvider GetConnectorLicenseProvider(string assemblyName)
        {
            try
            {
                return LoadObjectFromConnectorAssembly<ICustomConnectorLicenseProvider>(assemblyName);
            }
            catch (CustomConnectorLoadException)
            {
                return null;
            }
        }

        /// <summary>
        /// The id is the add-in file name without extension, and the flag chooses the dictionary.
        /// An unknown id throws instead of returning null.
        /// </summary>
        public static ICustomMetaExtender GetExtender(string id, bool readerExtender)
        {
            Dictionary<string, ICustomMetaExtender> extenderDictionary = readerExtender ? ReaderExtenders : ConnectorExtenders;

            if (!extenderDictionary.ContainsKey(id))
            {
                throw new CustomConnectorLoadException(
                                string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_CONNECTOR_DOES_NOT_EXIST, id));
            }
            return extenderDictionary[id];
        }

        public static IMetaDataExtender GetMetaExtender(string id, bool readerExtender)
        {
            // CustomExtenderInterop adapts the custom extender to IMetaDataExtender; if the lookup
            // fails, it throws before anything is wrapped.
            return new CustomExtenderInterop(GetExtender(id, readerExtender));
        }

        /// <summary>
        /// Gives one entry per registered connector extender, so reader-only add-ins are left out.
        /// Each entry costs a database retrieval and a reflective licence lookup.
        /// </summary>
        public static List<CustomConnectorLicense> CustomConnectorLicenses(string language)
        {
            List<CustomConnectorLicense> customConnectorLicenses = new List<CustomConnectorLicense>();
            foreach(string assembly in ConnectorExtenders.Keys)
            {
                customConnectorLicenses.Add(GetConnectorLicensePrivate(assembly, language));
            }
            return customConnectorLicenses;
        }

        public static CustomConnectorLicense GetConnectorLicense(string assembly, string language)
        {
            // Checks only the connector dictionary, so an assembly that is registered only as a
            // reader is rejected.
            if (!ConnectorExtenders.ContainsKey(assembly))
            {
                throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LIC_LOAD_INVALID_CONNECTOR,assembly));
            }
           
            return GetConnectorLicensePrivate(assembly, language);
        }

        public static void SaveConnectorLicense(string assembly, string licensedTo, string serialNumber, string activation)
        {
            return;

        }

        private static CustomConnectorLicense GetConnectorLicensePrivate(string assembly, string language)
        {
            // Retrieves the stored licence row using the assembly key; a missing row gives null,
            // which the initializer below handles.
            ConnectorLicense license = HibernateQuery.Retrieve<ConnectorLicense>(SessionBuilderFactory.CurrentBuilder, assembly);

            CustomConnectorLicense connectorLicense = new CustomConnectorLicense()
                                                          {
                                                              Assembly = assembly,
                                                              AssemblyName = ConnectorExtenders[assembly].PrettifiedConnectorName(language),
                                                              LicensedTo = (license != null ? license.LicensedTo : string.Empty),
                                                              SerialNumber = (license != null ? license.SerialNumber : string.Empty),
                                                              Activation = (license != null ? license.Activation : string.Empty),
                                                              Load = (license != null ? license.Load : true),
                                                          };


            // Adds the product-wide licence fields, which are the same for every connector.
            PopulateIManLicense(connectorLicense);


            return connectorLicense;

        }
       
        private static T LoadObjectFromConnectorAssembly<T>(string assemblyName)
        {
            // Both "Foo" and "Foo.dll" resolve to Foo.dll inside the add-in directory.
            if (!assemblyName.EndsWith(".dll"))
                assemblyName += ".dll";
            
            Assembly assembly = ObjectLoader.LoadAssembly(Path.Combine(ConfigurationUtil.AddinDirectory, assemblyName));

            // Returns the first matching type in GetExportedTypes order, so if several types
            // implement T, which one is picked depends on that order.
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (ObjectLoader.IsAssignable<T>(type))
                {
                    return ObjectLoader.LoadObject<T>(assembly, type.FullName);
                }
            }
            // The message is formatted with the Assembly object itself and the short name of the
            // interface.
            throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly, typeof(T).Name))
                ;
        }
        private static void ScanAddinDirectory()
        {
            string addinDir = ConfigurationUtil.AddinDirectory;
            if (!Directory.Exists(addinDir))
                return;

            // Classic add-ins are all loaded before the 4.5 shim add-ins.
            string[] fileNames = Directory.GetFiles(addinDir, CONNECTOR_FILE_PATTERN);
            foreach (string connectorFileName in fileNames)
            {
                LoadAddin(connectorFileName);
            }

            {
                string[] fileNames45 = Directory.GetFiles(addinDir, CONNECTOR_FILE_PATTERN_45);
                foreach (string connectorFileName45 in fileNames45)
                {
                    LoadAddin45(connectorFileName45);
                }
            }
        }
        /// <summary>
        /// Each exported type is put in one category only, tested in this order: extender that is
        /// also ICustomReader, then IReader, then extender, then ITransformProcess. A type that
        /// implements both ICustomMetaExtender and ITransformProcess therefore counts only as an
        /// extender. When several types fall into the same category, the last one recorded supplies
        /// the class name.
        /// </summary>
        private static void LoadAddin(string connectorFileName)
        {
            try
            {
                string fileName = Path.GetFileNameWithoutExtension(connectorFileName);

                if (!fileName.StartsWith(PELROBEX_CONNECTOR_PATTERN))
                {
                    bool extenderExists = false;
                    bool transformExists = false;
                    string extenderClass = string.Empty;
                    bool readerExtenderExists = false;
                    bool readerExists = false;
                    string readerClass = string.Empty;

                    // The null check skips the add-in silently; any exception thrown by loading
                    // goes to the catch below.
                    Assembly assemblyFile = ObjectLoader.LoadAssembly(connectorFileName);
                    if (assemblyFile != null)
                    {
                        foreach (Type type in assemblyFile.GetExportedTypes())
                        {
                            if (ObjectLoader.IsAssignable<ICustomMetaExtender>(type) && ObjectLoader.IsAssignable<ICustomReader>(type))
                            {
                                readerClass = type.FullName;
                                readerExtenderExists = true;
                            }
                            else if(ObjectLoader.IsAssignable<IReader>(type))
                            {
                                readerExists = true;
                            }
                            else if (ObjectLoader.IsAssignable<ICustomMetaExtender>(type))
                            {
                                extenderClass = type.FullName;
                                extenderExists = true;
                            }
                            else if (ObjectLoader.IsAssignable<ITransformProcess>(type))
                            {
                                transformExists = true;
                            }
                            else
                            {
                                ObjectLoader.IsAssignable<ICustomConnectorLicenseProvider>(type);
                            }
                        }

                       
                        // When only one half of the extender and transform pair is present, the
                        // missing interface is logged; for example, an extender with no transform
                        // logs ITransformProcess. Registration happens only when both halves
                        // exist.
                        if (!extenderExists)
                        {
                            if (transformExists)
                            {
                                WriteLoadErrorToLog(assemblyFile, typeof (ICustomMetaExtender).Name);
                            }
                        }

                        if (!transformExists)
                        {
                            if (extenderExists)
                            {
                                WriteLoadErrorToLog(assemblyFile, typeof (ITransformProcess).Name);
                            }
                        }

                        if (extenderExists && transformExists)
                        {
                            // Only the extender is created now; the transform process is created
                            // later through LoadTransformProcess.
                            ICustomMetaExtender extender = ObjectLoader.LoadObject<ICustomMetaExtender>(assemblyFile, extenderClass);
                            ConnectorExtenders.Add(fileName, extender);
                        }


                        // A type counted as a reader extender is not also counted as an IReader,
                        // so readerExists needs a separate IReader type.
                        if (!readerExtenderExists)
                        {
                            if (readerExists)
                            {
                                WriteLoadErrorToLog(assemblyFile, typeof (ICustomMetaExtender).Name);
                            }
                        }

                        if (!readerExists)
                        {
                            if (readerExtenderExists)
                            {
                                WriteLoadErrorToLog(assemblyFile, typeof (IReader).Name);
                            }
                        }

                        if (readerExists && readerExtenderExists)
                        {
                            ICustomMetaExtender extender = ObjectLoader.LoadObject<ICustomMetaExtender>(assemblyFile, readerClass);
                                
                            // Validation runs before Add. If it throws, the catch logs the error
                            // and the reader is not registered, but a connector extender already
                            // added from the same file stays.
                            CheckCustomReaderOptionNames(extender);
                            
                            ReaderExtenders.Add(fileName, extender);
                        }
                    }


                }
            }
            catch (Exception e)
            {
                // The error is logged with the file path and the exception message, and the scan
                // moves on to the next file.
                TraceUtility.WriteToTrace(CUSTOM_ADDIN_LOG_FILE, string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, connectorFileName, e.Message));
            }
        }

        private static void LoadAddin45(string connectorFileName)
        {
            try
            {
                // The shim reports which roles the add-in supports; reading uses a separate
                // DotNet45ConnectorShimRead instance.
                DotNet45ConnectorShim extender = new DotNet45ConnectorShim(connectorFileName);
                string fileName = Path.GetFileNameWithoutExtension(connectorFileName);
                    
                // check what the connector supports - a writer/pusher or a reader
                if (extender.SupportsPusher)
                {
                    // If this Add succeeds and the reader step later throws, the connector entry
                    // stays registered.
                    ConnectorExtenders.Add(fileName, extender);
                }
                if (extender.SupportsReader)
                {
                    var readerExtender = new DotNet45ConnectorShimRead(connectorFileName);
                    ReaderExtenders.Add(fileName, readerExtender);
                }
            }
            catch (Exception e)
            {
                TraceUtility.WriteToTrace(CUSTOM_ADDIN_LOG_FILE, string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, connectorFileName, e.Message));
            }
        }
        private static void CheckCustomReaderOptionNames(ICustomMetaExtender extender)
        {
            // Options are requested for the current thread culture's three-letter ISO language
            // name. The cast succeeds because only types that matched ICustomReader reach this
            // point.
            IList<ReaderOption> readerOptions = (extender as ICustomReader).GetReaderOptions(System.Threading.Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName);
            if (readerOptions == null)
            {
                // A null option list rejects the add-in, because LoadAddin catches and logs the
                // exception.
                throw new CustomConnectorLoadException(ConnectorsRsrc.CUSTOM_CONNECTOR_NULL_READER_OPTIONS);
            }

            foreach (ReaderOption readerOption in readerOptions)
            {
                // These option ids are reserved for the host; any option that reuses one rejects
                // the whole reader add-in.
                if (readerOption.Id == GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT ||
                    readerOption.Id == GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT ||
                    readerOption.Id == GlobalResources.XML_ATTR_READER_TYPE_OPT ||
                    readerOption.Id == GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS ||
                    readerOption.Id == GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT)
                {
                    throw new CustomConnectorLoadException(ConnectorsRsrc.CUSTOM_CONNECTOR_READER_INVALID_READER_OPT_ID);
                }
            }
        }

        private static void WriteLoadErrorToLog(Assembly assemblyFile, string interfaceName)
        {
            // Logs the assembly's full name and the name of the interface that was expected but
            // not found.
            TraceUtility.WriteToTrace(CUSTOM_ADDIN_LOG_FILE, 
                    string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, 
                    assemblyFile.FullName, interfaceName));
        }

        /// <summary>
        /// Populates the i man license.
        /// </summary>
        /// <param name="connectorLicense">The connector license.</param>
        private static void PopulateIManLicense(CustomConnectorLicense connectorLicense)
        {
            // Uses reflection to create Pelrobex.Utils.Lic.LicenseProvider from "RealUtll" and
            // read License.SerialNumber and Restrictor.MaxJobs. Any missing assembly, property or
            // null object along the way ends in the catch block.
            try
            {
                object licenseProviderObject =
                    ObjectLoader.LoadObject("RealUtll",
                                            "Pelrobex.Utils.Lic.LicenseProvider");

                Type type = licenseProviderObject.GetType();

                object licensePropertyObject =
                    type.GetProperty("License").GetValue(licenseProviderObject, null);

                object SNProperty =
                    licensePropertyObject.GetType().GetProperty("SerialNumber").
                    GetValue(licensePropertyObject, null);

                object restrictorObject =
                    type.GetProperty("Restrictor").
                    GetValue(licenseProviderObject, null);

                object MJProperty =
                    restrictorObject.GetType().GetProperty("MaxJobs").
                    GetValue(restrictorObject, null);


                connectorLicense.IManIsLicensed = true;
                // Convert.ToInt32 gives 0 for a null MaxJobs value, and Convert.ToString gives an
                // empty string for a null serial number.
                connectorLicense.IManMaxIntegrations = Convert.ToInt32(MJProperty);
                connectorLicense.IManSerialNumber = Convert.ToString(SNProperty);

            }
            catch(Exception)
            {
                // Fallback values: not licensed, -1 for the maximum number of integrations, and an
                // empty serial number.
                connectorLicense.IManIsLicensed = false;
                connectorLicense.IManMaxIntegrations = -1;
                connectorLicense.IManSerialNumber = string.Empty;
            }
        }


        /// <summary>
        /// Disposes the extenders but leaves the dictionaries filled, so lookups still return the
        /// disposed instances.
        /// </summary>
        public static void Close()
        {
            DisposeExtenderDictionary(ConnectorExtenders);
            DisposeExtenderDictionary(ReaderExtenders);
        }

        private static void DisposeExtenderDictionary(Dictionary<string, ICustomMetaExtender> dictionary)
        {
            // Only extenders that implement IDisposable are disposed; the others are left as they
            // are.
            foreach (string connectorId in dictionary.Keys)
            {
                ICustomMetaExtender extender = dictionary[connectorId];
                if (extender is IDisposable)
                {
                    IDisposable disposeConnector = (IDisposable)extender;
                    disposeConnector.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Serializable description of a connector. Both properties are data members, and Assembly
    /// starts as an empty string rather than null.
    /// </summary>
    [DataContract]
    public class ConnectorType
    {
        public ConnectorType()
        {
            Assembly = string.Empty;
        }

        [DataMember]
        public eSystemTypeEnum SystemConnectorType { get; set; }

        [DataMember]
        public string Assembly { get; set; }
    }
}
