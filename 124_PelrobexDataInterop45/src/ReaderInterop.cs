using System;
using System.Runtime.InteropServices;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition.Resources;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.OM;
using Pelrobex.JobDefinition;
using Pelrobex.Connectors.Resources;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Data.Interop45
{
	/// <summary>
	/// Provides COM access to a connector reader defined by a transform definition
	/// </summary>
	[Guid("4F541F89-C931-4270-8F1A-06193AFD3A96")]
	[ProgId("PelrobexDataTfm45.ReaderInterop")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class ReaderInterop : IReaderInterop
	{
		#region Public member functions

		/// <summary>
		/// Initialise the transformation to transform the data into the required format.
		/// </summary>
		/// <param name="jobId">The Job Id being processed</param>
		/// <param name="instance">The instance of the data being process</param>
		/// <param name="transformDefinition">The XML definition of the transformation to be applied</param>
		/// <param name="testMode">Indicates if we are running in a test transformation mode</param>
		void IReaderInterop.Initialise(string jobId, int instance, string transformDefinition,bool testMode)
		{
			try
			{
				if(ConfigurationUtil.HasConfigSetting(DataInteropRsrc.TRACE_SETTING))
				{
					// A setting that does not parse leaves _trace false, so tracing stays off
					// rather than failing initialisation.
					bool.TryParse(ConfigurationUtil.ConfigurationSetting(DataInteropRsrc.TRACE_SETTING),out _trace);
					this.Trace("ReaderInterop.Initialise()");
				}

				// The resolver must be in place before the transform definition and connector
				// assemblies are loaded below.
				AssemblyResolver.InitialiseAssemblyResolver();
				// The session source is resolved before any step that builds a SystemConnectorDTO,
				// since those lookups follow it.
				this.BindSession();

				// Create a definition from the XML...

				_transformDef = new TransformDefinition(transformDefinition);

				// Create the transformation object...

				_reader = CreateReader();

				// Initialise the transform object...

				_reader.Initialise(_transformDef,testMode,this.GetSystem());
			}
			catch(Exception ex)
			{
				// Initialise is the only entry point here that writes to the unhandled exception
				// log; the other members only trace and rethrow.
				UnhandledExceptionLogger.WriteExceptionToLog(ex);
				throw;
			}
		}

		/// <summary>
		/// The number of records being read
		/// </summary>
		int IReaderInterop.RecordCount
		{
			get
			{
				try
				{
					// Every member below reads _reader, so they must follow a successful
					// Initialise and precede Close.
					int recordCount = this._reader.RecordCount;
					Trace("ReaderInterop.RecordCount.get: " + recordCount);
					return recordCount;
				}
				catch(Exception ex)
				{
					Trace(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The source being read
		/// </summary>
		string IReaderInterop.Source
		{
			get
			{
				this.Trace("ReaderInterop.Source.get");

				try
				{
					return this._reader.Source;
				}
				catch(Exception ex )
				{
					this.Trace(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Move to the next record in the sequence
		/// </summary>
		/// <returns>True if sucessful, False if EOF</returns>
		bool IReaderInterop.MoveNext()
		{
			this.Trace("ReaderInterop.MoveNext()");
			
			try
			{
				bool moveNext = this._reader.MoveNext();
				this.Trace(moveNext.ToString());
				return moveNext;
			}
			catch(Exception ex)
			{
				Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Gets the values for the fields listed
		/// </summary>
		/// <param name="fieldIds">The list of field ids</param>
		/// <returns>An array of values</returns>
		string[] IReaderInterop.GetValues(ref string[] fieldIds)
		{
			this.Trace("ReaderInterop.GetValues()");

			try
			{
				return this._reader.GetValues(ref fieldIds);
			}
			catch(Exception ex)
			{
				this.Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Moves to a child level
		/// </summary>
		/// <param name="recordId">The record id to step to</param>
		/// <returns>True if sucessful, False if fails</returns>
		bool IReaderInterop.MoveChild(string recordId)
		{
			this.Trace("ReaderInterop.MoveChild(" + recordId + ")");
			
			try
			{
				return this._reader.MoveChild(recordId);
			}
			catch(Exception ex)
			{
				this.Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Step up to the next level
		/// </summary>
		/// <returns>True if sucessful, False if fails</returns>
		bool IReaderInterop.MoveParent()
		{
			this.Trace("ReaderInterop.MoveParent()");

			try
			{
				return this._reader.MoveParent();
			}
			catch(Exception ex)
			{
				this.Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Clean up resources
		/// </summary>
		void IReaderInterop.Close()
		{
			this.Trace("ReaderInterop.Close()");
			// The session is unbound before references are dropped; the collection after it
			// releases connector objects while the host still holds this instance.
			ThreadStaticSessionBuilder.UnbindSession();
			this._reader = null;
			this._transformDef = null;
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		#endregion

		#region Private member functions

		/// <summary>
		/// Create an iterator for the supplied document
		/// </summary>
		/// <returns>A new reader</returns>
		private IReader CreateReader()
		{
			Trace("ReaderInterop.CreateReader()");

			try
			{
				// Create the transformation...

				eInputReaderType transformType = (eInputReaderType)_transformDef.TransformSubType;

				// Only the ERP sub-type has a reader; any other value throws
				// NotSupportedException.
				switch(transformType)
				{
					case eInputReaderType.ERP:
					{
						return CreateCustomReader();
					}

					default:
					{
						throw new NotSupportedException(string.Format(DataInteropRsrc.CONNECTOR_TYPE_NOT_SUPPORTED,_transformDef.TransformType));
					}
				}
			}
			catch(Exception ex)
			{
				Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Instantiate a custom ERP reader, by inspecting the supplied system Id.
		/// </summary>
		/// <returns>The custom reader</returns>
		private IReader CreateCustomReader()
		{
			Trace("ReaderInterop.CreateCustomReader()");

			try
			{
				// Extract the source system id from the options...

				string sourceSystemId = _transformDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_SYSID_OPT);
				// The connector record for the source system supplies the assembly name the reader
				// is loaded from.
				string assemblyName = (new SystemConnectorDTO(sourceSystemId)).Assembly;

				return CustomConnectorLoader.LoadReader(assemblyName);
			}
			catch(Exception ex)
			{
				Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Load the system using the report options system id
		/// </summary>
		/// <returns>The system as defined by the reportId</returns>
		private SystemConnectorDTO GetSystem()
		{
			Trace("ReaderInterop.GetSystem()");

			try
			{
				//The reader transform is NOT a recordSpecific transform and operates at the 'Job-Level'
				string systemId = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
				return new SystemConnectorDTO(systemId);
			}
			catch(Exception ex)
			{
				Trace(ex);
				throw;
			}
		}

		/// <summary>
		/// Opens a Session Builder Factory
		/// </summary>
		private void BindSession()
		{
			Trace("ReaderInterop.BindSession()");

			try
			{
				// Only resolves a builder; this method does not call
				// ThreadStaticSessionBuilder.BindSession itself.
				ISessionBuilder builder = (SessionBuilderFactory.CurrentBuilder != null) 
					? SessionBuilderFactory.CurrentBuilder 
					: SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
			}
			catch(Exception ex)
			{
				Trace(ex);
				throw;
			}
		}

		#region Trace functions

		/// <summary>
		/// Traces an exception to file
		/// </summary>
		/// <param name="Ex">The Exception being traced</param>
		private void Trace(Exception Ex)
		{
			// Both trace overloads write nothing unless tracing was switched on in Initialise.
			if(_trace)
			{
				Trace(Ex.ToString());
			}
		}

		/// <summary>
		/// Traces a message to file
		/// </summary>
		/// <param name="exceptionString">The message being traced</param>
		private void Trace(string exceptionString)
		{
			if(_trace)
			{
				TraceUtility.WriteToTrace(LOGFILE,exceptionString);
			}
		}
		#endregion


		#endregion

		#region Development properties
		private IReader _reader;
		
		private TransformDefinition _transformDef;
		private bool _trace = false;
		/// <summary>
		/// Trace file name passed to TraceUtility for every message from this class.
		/// </summary>
		const string LOGFILE = @"DataInterop45.Log";
		#endregion
	}
}
