/*
 * Exposes a file reader to COM clients through the dual IReaderInterop interface, which
 * ReaderInterop implements explicitly, so callers reach its members only through the interface.
 * Initialise must run first: it binds a thread-static session, parses the transform definition,
 * picks a CSV, XML, JSON or custom reader from the definition's subtype and initialises that
 * reader in one of two ways. A reader that is both IHierarchichalDataIterator and IImportReader is
 * driven through the definition's IO controller adapter; any other reader gets the system
 * connector named in the options. The other interface members forward to that reader, and each
 * interface member logs an exception before rethrowing it.
 */
using System;
using System.Runtime.InteropServices;

using Pelrobex.Connectors;
using Pelrobex.Log;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Data.Interop
{
    [Guid("153F1268-F62E-418e-B809-CDE4B725203B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IReaderInterop
    {
        
        void Initialise (string jobId, int instance, string transformDefinition, bool testMode);
       
        int RecordCount
        {
            get;
        }
        
        string Source
        {
            get;
        }

        bool IOControllerEOF
        {
            get;
        }
        
        bool MoveNext();
        bool MoveNextTopRecord();
        string[] GetValues (ref string[] fieldIds);

        bool MoveChild (string recordId);
        bool MoveParent();

    }

    [Guid("24484A87-439D-4a53-A09F-A1D749543882")]
    [ProgId("PelrobexDataTfm.ReaderInterop")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ReaderInterop : IReaderInterop
    {

        #region « Declarations »

        private IReader _reader;
        private TransformDefinition _transformDef;
        /// <summary>
        /// Set in Initialise from the trace setting; it stays false when the setting is absent or
        /// is not a valid boolean.
        /// </summary>
        private bool _trace = false;
        /// <summary>
        /// Chosen once in Initialise, and it decides how MoveNextTopRecord and IOControllerEOF
        /// behave.
        /// </summary>
        private bool _isHierarchicalReader = false;
        /// <summary>
        /// Set only for hierarchical readers; for other readers it stays null, and IOControllerEOF
        /// does not read it in that case.
        /// </summary>
        private IOControllerAdapter _ioControllerAdapter;
        
        #endregion

        #region « Methods »

        void IReaderInterop.Initialise(string jobId, int instance, string transformDefinition, bool testMode)
        {

            try
            {

                // Runs before CreateReader, so the resolver is in place when a custom reader's
                // assembly is loaded.
                AssemblyResolver.InitialiseAssemblyResolver();

                if (ConfigurationUtil.HasConfigSetting(DataInteropRsrc.TRACE_SETTING))
                {
                    Boolean.TryParse(ConfigurationUtil.ConfigurationSetting(DataInteropRsrc.TRACE_SETTING), out _trace);
                }
                
                BindSession();

                _transformDef = new TransformDefinition(transformDefinition);

                _reader = CreateReader();

                SystemConnectorDTO system = null;

                _isHierarchicalReader = (_reader is IHierarchichalDataIterator) && (_reader is IImportReader);

                // Flat readers receive the system connector named by the options. Hierarchical
                // readers receive the IO controller adapter instead and never look up a system
                // connector.
                if (!_isHierarchicalReader)
                {
                    system = GetSystem();
                    _reader.Initialise(_transformDef, testMode, system);
                }
                else
                {
                    _ioControllerAdapter = _transformDef.IOController.Adapter;
                    ((IImportReader)_reader).Initialise(_transformDef, _ioControllerAdapter, testMode);
                }

            }
            catch (Exception ex)
            {

                // The bare throw keeps the original exception and its stack trace for the COM
                // caller after it is logged.
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        int IReaderInterop.RecordCount
        {

            get
            {
                try
                {
                    return _reader.RecordCount;
                }
                catch (Exception ex)
                {
                    UnhandledExceptionLogger.WriteExceptionToLog(ex);
                    throw;
                }
            }
        }

        string IReaderInterop.Source
        {
            get 
            {
                try
                {
                    return _reader.Source;
                }
                catch (Exception ex)
                {
                    UnhandledExceptionLogger.WriteExceptionToLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Advances the top record only for hierarchical readers and does nothing for other
        /// readers. It returns true in every case that does not throw.
        /// </summary>
        bool IReaderInterop.MoveNextTopRecord()
        {
            try
            {
                if (_isHierarchicalReader)
                {
                    ((IImportReader)_reader).MoveNext();
                }

                return true;
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        bool IReaderInterop.IOControllerEOF
        {
            get
            {
                try
                {

                    // Flat readers report true, as if the IO controller were already at its end;
                    // only hierarchical readers ask the adapter.
                    if (_isHierarchicalReader)
                    {
                        return _ioControllerAdapter.EOF;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    UnhandledExceptionLogger.WriteExceptionToLog(ex);
                    throw;
                }
            }
        }

        bool IReaderInterop.MoveNext()
        {
            try
            {
                return _reader.MoveNext();
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        /// <summary>
        /// fieldIds is passed by reference straight to the reader, so any change the reader makes
        /// to the array reaches the COM caller.
        /// </summary>
        string[] IReaderInterop.GetValues(ref string[] fieldIds)
        {
            try
            {
                return _reader.GetValues(ref fieldIds);
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        bool IReaderInterop.MoveChild(string recordId)
        {
            try
            {
                return _reader.MoveChild(recordId);
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        bool IReaderInterop.MoveParent()
        {
            try
            {
                return _reader.MoveParent();
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        private IReader CreateReader()
        {
            try
            {
                // TransformSubType is cast to eInputReaderType. Any value other than CSV, XML,
                // JSON or CUSTOM falls to the default case and throws NotSupportedException.
                eInputReaderType readerType = (eInputReaderType)_transformDef.TransformSubType;

                switch (readerType)
                {
                    case eInputReaderType.CSV:
                        return new CSVReader();
                    case eInputReaderType.XML:
                        return new XMLReader();
                    case eInputReaderType.JSON:
                        return new JSONReader();
                    case eInputReaderType.CUSTOM:
                        return CreateCustomReader();
                    default:
                        throw new NotSupportedException(String.Format(DataInteropRsrc.CONNECTOR_TYPE_NOT_SUPPORTED, _transformDef.TransformType));
                }
            }
            catch (Exception ex)
            {
                // An exception from CreateCustomReader is logged there, again here, and once more
                // by Initialise, because each catch logs before rethrowing.
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            } 
        }

        /// <summary>
        /// Resolves the assembly in two steps: the system connector id option names a
        /// SystemConnectorDTO, and that DTO's Assembly value is handed to CustomConnectorLoader to
        /// load the reader.
        /// </summary>
        private IReader CreateCustomReader()
        {
            try
            {
                string systemId = _transformDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_SYSID_OPT);
                string assembly = (new SystemConnectorDTO(systemId)).Assembly;
                return CustomConnectorLoader.LoadReader(assembly);
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        private SystemConnectorDTO GetSystem()
        {
            try
            {
                string systemId = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
                return new SystemConnectorDTO(systemId);
            }
            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            } 
        }

        /// <summary>
        /// A thread-static builder is requested only when no builder is current; the session is
        /// bound in both cases.
        /// </summary>
        private void BindSession()
        {
            if (SessionBuilderFactory.CurrentBuilder == null)
            {
                SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
            }

            ThreadStaticSessionBuilder.BindSession();
        }
        #endregion

    }
}
