/*
 * Exposes IO controllers through a COM-visible class. Controllers are created either by the static
 * factory, which returns the adapter to its caller, or by the instance CreateIOController. That
 * method parses the transform definition XML, binds a thread-static session when that builder is
 * in use, and stores the adapter for the other members. Definition, properties and controller live
 * in static fields, so every instance and the static factory share one set, and the last creation
 * overwrites it. Each forwarding member logs any exception and rethrows it, and Close unbinds the
 * session bound at creation.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Data.Transform
{
    [Guid("922232FB-5CB9-4a09-85B9-DC9D290A9481")]
    [ProgId("PelrobexIOCtl.IOCtlInterop")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class IOControllerInterop : IIOControllerInterop
    {
        /// <summary>
        /// Static, shared by all instances. The instance creator sets all three fields, while the
        /// static factory sets only the definition and properties.
        /// </summary>
        private static TransformDefinition _transformDef;
        private static IOControllerAdapter _controller;
        private static PropertyHelper _properties;

        /// <summary>
        /// Sets the transform definition and then calls CreateController.
        /// </summary>
        /// <param name="controllerType">The controller type to be created</param>
        /// <param name="transformDefinition">The transform definition to be used</param>
        /// <param name="properties">The properties used in the creation of the transform definition</param>
        /// <returns>Returns a controller of the type passed in the <see cref="TransformDefinition"/> passed in</returns>
        public static IOControllerAdapter CreateIOController(IOControllerType controllerType, TransformDefinition transformDefinition, PropertyHelper properties)
        {
            // Overwrites the controller type on the passed definition, so the caller's definition
            // object keeps that type afterwards. The new adapter is returned to the caller and not
            // stored in _controller.
            try
            {
                _transformDef = transformDefinition;
                _transformDef.IOController.Type = controllerType;
                _properties = properties;
                return CreateController();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        /// <summary>
        /// Creates the new IOController
        /// </summary>
        public void CreateIOController(string jobId, int instance, string transformDefinition, bool testMode, string uniqueClientId)
        {
            try
            {
                // Loading into an XmlDocument first makes malformed XML fail with an XmlException
                // before the definition is built; the document is not used after that.
                var newXml = new XmlDocument();
                newXml.LoadXml(transformDefinition);
                _transformDef = new TransformDefinition(transformDefinition);
                // Options come from the definition's own IO controller section, not from the
                // caller.
                _properties = _transformDef.IOController.Options;
                OpenSessionBuilderFactory();
                // Later members all forward to this stored adapter, so they need this creation to
                // have succeeded first.
                _controller = CreateController();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        /// <summary>
        /// Counterpart to the instance CreateIOController; it releases the thread's session bound
        /// there.
        /// </summary>
        public void Close()
        {
            try
            {
                ThreadStaticSessionBuilder.UnbindSession();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public string CharacterEncoding()
        {
            try
            {
                return _controller.CharacterEncoding;
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public bool EOF()
        {
            try
            {
                return _controller.EOF;
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public byte[] FetchNextBinaryData()
        {
            try
            {
                return _controller.FetchNextBinaryData();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public string FetchNextTextData()
        {
            try
            {
                return _controller.FetchNextTextData();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        /// <summary>
        /// Values arrive as strings; the HTTP adapter stores them through ToString.
        /// </summary>
        public void SetOption(string name, string value)
        {
            try
            {
                _controller.SetOption(name, value);
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        /// <summary>
        /// The write is made with no transaction; the controller's result is discarded and the ref
        /// array is not reassigned.
        /// </summary>
        public void WriteDataSetBinary(ref byte[] data)
        {
            try
            {
                _controller.WriteDataSet(data, null);
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public void WriteDataSetText(string data)
        {
            try
            {
                _controller.WriteDataSet(data, null);
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        /// <summary>
        /// Gets a list of all the fields on this interop controller
        /// </summary>
        /// <returns>An array of the controller fields</returns>
        public string[] GetControllerFields()
        {
            try
            {
                return _controller.ControllerFields.ToArray();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public string GetControllerField(string name)
        {
            try
            {
                return _controller.GetField(name);
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        public void Commit()
        {
            throw new NotImplementedException();
        }

        public void BeginTransaction()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the option straight from the stored property helper instead of asking the
        /// controller.
        /// </summary>
        public string GetOption(string name)
        {
            try
            {
                return _properties.GetProperty(name);
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw;
            }
        }

        /// <summary>
        /// Uses the current session builder, or a thread-static one when none is current. Only a
        /// thread-static builder gets a session bound here, which Close later unbinds.
        /// </summary>
        private void OpenSessionBuilderFactory()
        {
            var builder = SessionBuilderFactory.CurrentBuilder ?? SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
            if (builder is ThreadStaticSessionBuilder)
            {
                ThreadStaticSessionBuilder.BindSession();
            }
        }

        /// <summary>
        /// Maps the definition's controller type to an adapter. DB, email, file and HTTP types are
        /// supported, and any other type throws NotImplementedException.
        /// </summary>
        private static IOControllerAdapter CreateController()
        {
            switch (_transformDef.IOController.Type)
            {
                case IOControllerType.eDBController:
                    return new DBIOControllerAdapter(_transformDef, _properties);
                case IOControllerType.eEmailController:
                    return new EMailIOControllerAdapter(_transformDef, _properties);
                case IOControllerType.eFileController:
                    return new FileIOControllerAdapter(_transformDef, _properties);
                case IOControllerType.eHttpController:
                    return new HttpIOControllerAdapter(_transformDef, _properties);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
