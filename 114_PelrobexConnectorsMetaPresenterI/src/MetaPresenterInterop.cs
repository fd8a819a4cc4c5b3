/*
 * Exposes loaded connector add-ins to COM clients. LoadConnector stores each add-in's model in a
 * dictionary keyed by file name, and the other calls look the model up there. Through
 * GetMetaExtender they reach a per-side metadata extender that is created on first use and then
 * kept, so state written by SetConnectorSettings or SetImportType is seen by later calls.
 * Connector settings arrive as a binary-serialized object restricted to an allowed set of types.
 * Each public method logs any exception and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Reflection;
using static Pelrobex.Utils.ExceptionExtensions;
using Pelrobex.Log;
using System.Drawing;

namespace Pelrobex.Connectors.MetaPresenterInterop
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1727F713-3711-4DFE-BE5C-548F806814FA")]
	[ProgId("PelrobexConnectorInterop.MetaPresenter")]
	public class MetaPresenterInterop : IMetaPresenterInterop, IDisposable
	{
		/// <summary>
		/// Keyed by the assembly file name without path or extension, with one model per key.
		/// </summary>
		private Dictionary<string, CustomConnectorLoader.AssemblyConnectorModel> _assemblyModels =
			new Dictionary<string, CustomConnectorLoader.AssemblyConnectorModel>();

		/// <summary>
		/// Runs once before the class is first used. Failures are only logged, so the class still
		/// loads; an exception escaping a static constructor would leave the type unusable for the
		/// rest of the AppDomain.
		/// </summary>
		static MetaPresenterInterop()
		{
			try
			{
				AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
				AssemblyResolver.InitialiseAssemblyResolver();
				SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}

		public void LoadConnector(string assemblyFile)
		{
			try
			{
				var model = CustomConnectorLoader.LoadAddin(assemblyFile);
				// For example, C:\addins\Sales.Reader.dll becomes the key Sales.Reader. Loading a
				// second file with the same name makes Add throw ArgumentException, which is
				// logged and rethrown.
				var assembly = Path.GetFileNameWithoutExtension(assemblyFile);
				_assemblyModels.Add(assembly, model);
			}
			catch (Exception ex)
			{
				LogError(ex);
				// A bare throw keeps the original stack trace for the COM caller; the same
				// log-and-rethrow pattern wraps every public method.
				throw;
			}
		}

		public bool ImplementsReader(string assembly)
		{
			try
			{
				var assemblyModel = GetAssemblyModel(assembly);
				// An assembly that was never loaded yields false instead of an error.
				return assemblyModel != null && assemblyModel.ReaderModel.ImplementsConnector;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public bool ImplementsPusher(string assembly)
		{
			try
			{
				var assemblyModel = GetAssemblyModel(assembly);
				return assemblyModel != null && assemblyModel.ConnectorModel.ImplementsConnector;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public byte[] ConnectorBitmap(bool isReader, string assembly)
		{
			try
			{
				var connectorBitmap = GetMetaExtender(isReader, assembly).ConnectorBitmap;
				var converter = new ImageConverter();
				// ImageConverter turns the extender's image into encoded bytes, which cross the
				// COM boundary as a byte array.
				return (byte[])converter.ConvertTo(connectorBitmap, typeof(byte[]));
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string[] CustomRecordAttributes(bool isReader, string assembly)
		{
			try
			{
				return GetMetaExtender(isReader, assembly).CustomRecordAttributes.ToArray();
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string[] CustomFieldAttributes(bool isReader, string assembly)
		{
			try
			{
				return GetMetaExtender(isReader, assembly).CustomFieldAttributes.ToArray();
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public void SetConnectorSettings(bool isReader, object system, string assembly)
		{
			try
			{
				// The COM caller passes the settings as a byte array inside an object; any other
				// type fails this cast and is logged and rethrown.
				var s = new MemoryStream((byte[])system);
				var formatter = new BinaryFormatter();
				// The binder limits which types the stream may name; any other type stops
				// deserialization with a SerializationException.
				formatter.Binder = new SystemConnectorBinder();
				var dtoSystem = (SystemConnectorDTO)formatter.Deserialize(s);
				// Stored on the cached extender, so it applies to all later calls for this
				// assembly and side.
				GetMetaExtender(isReader, assembly).ConnectorSettings = dtoSystem;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string GetImportType(bool isReader, string assembly)
		{
			try
			{
				return GetMetaExtender(isReader, assembly).ImportType;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string SetImportType(bool isReader, string assembly, string importId)
		{
			try
			{
				var metaExtender = GetMetaExtender(isReader, assembly);
				metaExtender.ImportType = importId;

				// Only reader extenders get the company field added to each record of the chosen
				// import. The Contains check keeps repeated calls from adding it twice.
				if (metaExtender is ICustomReader)
				{
					foreach (var recordAttributes in metaExtender.MetaDataDocument[importId])
					{
						if (!recordAttributes.Contains(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD))
						{
							recordAttributes.Add(new FieldAttributes(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD,
								GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD,
								IntManFieldTypeEnum.eString));
						}
					}
				}

				var doc = metaExtender.MetaDataDocument.GenerateXmlDocument();
				return doc.OuterXml;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string MetaDataDocumentXml(bool isReader, string assembly)
		{
			try
			{
				var doc = GetMetaExtender(isReader, assembly).MetaDataDocument.GenerateXmlDocument();
				return doc.OuterXml;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string[] PermittedImportIds(bool isReader, string assembly)
		{
			try
			{
				return GetMetaExtender(isReader, assembly).PermittedImports.Select(i => i.Id).ToArray();
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string PrettifiedConnectorName(bool isReader, string assembly, string language)
		{
			try
			{
				return GetMetaExtender(isReader, assembly).PrettifiedConnectorName(language);
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public IReaderOptionInterop[] ReaderOptions(string assembly, string language)
		{
			try
			{
				var metaExtender = GetMetaExtender(true, assembly) as ICustomReader;
				var readerOptions = metaExtender.GetReaderOptions(language)
					.Select(opt => new ReaderOptionInterop(opt.Id, opt.Label)).ToArray();
				return readerOptions;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public void ValidateReaderSettings(string assembly, string tfmDefString, ref IReaderOptionInterop[] options,
			ref string[] optionValues)
		{
			try
			{
				// Parsed before options is checked, so it happens even when options is null and
				// nothing gets validated.
				var tfmDef = new TransformDefinition(tfmDefString);
				var metaExtender = GetMetaExtender(true, assembly) as ICustomReader;

				if (options != null)
				{
					// Interop options are copied into the connector's own ReaderOption type before
					// validation.
					var readerOptions = options.Select(optInterop => new ReaderOption(optInterop.Id, optInterop.Label)).ToList();
					// A NotImplementedException thrown here is swallowed without logging, so a
					// connector that does not implement validation counts as passing.
					metaExtender.ValidateSettings(tfmDef, readerOptions, optionValues);
				}
			}
			catch (NotImplementedException)
			{
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		public string LicenseGroup(bool isReader, string assembly)
		{
			try
			{
				var assemblyModel = GetAssemblyModel(assembly);
				return assemblyModel.LicenseGroup;
			}
			catch (Exception ex)
			{
				LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Check is given the not-loaded message both when the assembly is unknown and when the
		/// chosen side has no presenter. Otherwise the extender is built from the connector file on
		/// first request and stored on that side's model, so later calls reuse the same instance.
		/// </summary>
		private ICustomMetaExtender GetMetaExtender(bool isReader, string assembly)
		{
			var model = GetAssemblyModel(assembly);
			ExceptionExtensions.Check<CustomConnectorLoadException>(model != null, string.Format(MetaPresenterInteropRsrc.CONNECTOR_NOT_LOADED, assembly));
			var connector = isReader ? model.ReaderModel : model.ConnectorModel;
			ExceptionExtensions.Check<CustomConnectorLoadException>(connector.ImplementsPresenter, string.Format(MetaPresenterInteropRsrc.CONNECTOR_NOT_LOADED, assembly));

			if (connector.MetaExtender == null)
			{
				connector.MetaExtender = CustomConnectorLoader.GetExtender(model.ConnectorFile, connector);
			}

			return connector.MetaExtender;
		}

		private CustomConnectorLoader.AssemblyConnectorModel GetAssemblyModel(string assembly)
		{
			// Unknown names give null rather than throwing, and each caller decides how to treat
			// that.
			return _assemblyModels.ContainsKey(assembly) ? _assemblyModels[assembly] : null;
		}

		private sealed class SystemConnectorBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the named type without throwing and admits it only if IsAllowed accepts it;
			/// a name that cannot be resolved is rejected the same way.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				var type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Type not permitted: " + typeName);
				}
				return type;
			}

			/// <summary>
			/// Arrays are judged by their element type, and generic types by their definition and
			/// every type argument. Any other non-simple type must come from the assembly that
			/// defines SystemConnectorDTO. For example, Dictionary&lt;string, int[]&gt; passes,
			/// while HashSet&lt;string&gt; fails because its definition is not listed and it does
			/// not derive from EqualityComparer&lt;&gt;.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
					type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
				{
					return true;
				}
				if (type.IsGenericType)
				{
					var def = type.GetGenericTypeDefinition();
					// Core-library types deriving from EqualityComparer<> are accepted because a
					// serialized Dictionary carries its comparer.
					var known = def == typeof(List<>) || def == typeof(Dictionary<,>) || def == typeof(KeyValuePair<,>) ||
						(type.Assembly == typeof(object).Assembly && type.BaseType != null && type.BaseType.IsGenericType &&
						 type.BaseType.GetGenericTypeDefinition() == typeof(EqualityComparer<>));
					return known && type.GetGenericArguments().All(IsAllowed);
				}
				return type.Assembly == typeof(SystemConnectorDTO).Assembly;
			}
		}

		private static void LogError(Exception ex)
		{
			UnhandledExceptionLogger.WriteExceptionToLog(ex);
		}

		/// <summary>
		/// The cast yields null when a thrown object is not an Exception.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			UnhandledExceptionLogger.WriteExceptionToLog(e.ExceptionObject as Exception);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only an explicit Dispose unbinds the thread-static session. The finalizer passes false
		/// and does nothing, since it runs on the finalizer thread rather than the thread the
		/// session was bound to.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ThreadStaticSessionBuilder.UnbindSession();
			}
		}

		~MetaPresenterInterop()
		{
			Dispose(false);
		}
	}
}
