/*
 * Wraps a reflected method so that it can be described by name and parameter list and then invoked
 * with loosely supplied arguments. A model is built either from a MethodInfo or from an object and
 * a method name, which is looked up on that object's runtime type. Both paths cache the MethodInfo
 * and derive Parameters from it, and any failure is rewrapped as a ConnectorFunctionException.
 * Invoke pads short argument arrays with optional defaults before calling the method on the stored
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Function
{
    public class ConnectorFunctionModel
    {
        private object _instance;
        private MethodInfo _method;

        /// <summary>
        /// Connector model that defines the method's name and its parameters.
        /// </summary>
        public ConnectorFunctionModel(MethodInfo methodInfo)
        {
            if (methodInfo == null)
            {
                throw new ArgumentNullException(nameof(methodInfo));
            }

            try
            {
                _method = methodInfo;
                Name = _method.Name;
                Parameters = GetParameters();
            }
            catch (Exception ex)
            {
                throw new ConnectorFunctionException(String.Format(ConnectorsRsrc.CONNECTOR_FUN_INVALID, Name, ex.Message));
            }
        }

        /// <summary>
        /// A connector function model that is associated with an object that implements <see cref="IConnectorFunctions"/>.
        /// Typically used when utilising dynamic connector functions using the <see cref="IConnectorFunctions"/>
        /// interface. It allows the user to generate the model for the weaver services API to handshake, without
        /// to handshake without requiring the actual connector DLL to be readily available.
        /// </summary>
        public ConnectorFunctionModel(object instance, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }
            try
            {
                if (instance == null)
                {
                    throw new ArgumentNullException(nameof(instance));
                }
                Name = name;
                _instance = instance;
                _method = GetMethod();
                Parameters = GetParameters();

            }
            catch (Exception ex)
            {
                throw new ConnectorFunctionException(String.Format(ConnectorsRsrc.CONNECTOR_FUN_INVALID, Name, ex.Message));
            }
        }

        /// <summary>
        /// Used by JSON deserialisation: it sets only the name and parameter descriptions, with no
        /// instance or MethodInfo, and turns a missing parameter list into an empty one.
        /// </summary>
        [JsonConstructor]
        internal ConnectorFunctionModel(string name, List<ConnectorFunctionParameter> parameters)
        {
            Name = name;
            Parameters = parameters ?? new List<ConnectorFunctionParameter>();
        }

        public string Name { get; set; }

        public List<ConnectorFunctionParameter> Parameters { get; private set; }

        public object Invoke(object[] parameters)
        {
            int expectedParameterCnt = Parameters.Count;
            int receivedParameterCnt = (parameters == null ? 0 : parameters.Length);
            try
            {
                // Example: Parameters holds (string a, int b = 5, bool c = false) and one argument
                // arrives, so the array is resized to three and slots 1 and 2 get 5 and false. A
                // null array counts as zero arguments, and Array.Resize creates a new array for
                // it. Each padded slot must be optional, so a required parameter left unfilled
                // stops the call.
                if (receivedParameterCnt < expectedParameterCnt)
                {
                    Array.Resize(ref parameters, expectedParameterCnt);
                    for (int i = receivedParameterCnt; i < expectedParameterCnt; i++)
                    {
                        ExceptionExtensions.Check<ConnectorFunctionException>(Parameters[i].IsOptional, ConnectorsRsrc.CONNECTOR_FUN_INVOKE_PARAMETER_MISMATCH, expectedParameterCnt, receivedParameterCnt);
                        parameters[i] = Parameters[i].OptionalValue;

                    }
                }

                return GetMethod().Invoke(_instance, parameters);
            }
            catch (TargetInvocationException tie)
            {
                // Reflection wraps exceptions thrown by the called method; unwrapping passes the
                // connector's own exception on to the caller.
                throw tie.InnerException;
            }
            catch (TargetParameterCountException)
            {
                // Reached when more arguments than declared parameters are passed, and reported
                // with the same two counts as a padding mismatch.
                throw new ConnectorFunctionException(String.Format(ConnectorsRsrc.CONNECTOR_FUN_INVOKE_PARAMETER_MISMATCH, expectedParameterCnt, receivedParameterCnt));
            }
            catch (Exception ex)
            {
                throw new ConnectorFunctionException(String.Format(ConnectorsRsrc.CONNECTOR_FUN_INVOKE_ERROR, Name, ex.Message));
            }
        }

        private MethodInfo GetMethod()
        {
            //use type cached during construction when we have a type.
            if (_method == null)
            {
                // This lookup runs only when no MethodInfo was cached. Type.GetMethod finds public
                // methods by name and throws AmbiguousMatchException when the name is overloaded.
                _method = _instance.GetType().GetMethod(Name);
                ExceptionExtensions.Check<ConnectorFunctionException>(_method != null, ConnectorsRsrc.CONNECTOR_FUN_INVALID_NAME);
            }
            return _method;
        }

        private List<ConnectorFunctionParameter> GetParameters()
        {
            // Each reflected parameter goes through the ConnectorFunctionParameter type check, so
            // one unsupported parameter type makes the whole model fail to build.
            return _method.GetParameters().Select(p => new ConnectorFunctionParameter(p.Name, p.ParameterType, p.IsOptional, p.DefaultValue)).ToList();
        }
    }
}
