/*
 * Wraps one public method of a connector function object so it can be described by name and
 * parameter list and called through reflection. A model is built either from a MethodInfo, which
 * leaves the target instance unset, or from a live instance and a method name, which GetMethod
 * resolves. Invoke pads a short argument array with the declared defaults before calling.
 * Reflection failures come back as ConnectorFunctionException, and an exception thrown inside the
 * called method is rethrown as is.
 */
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Function
{
  [DataContract]
  public class ConnectorFunctionModel
  {
    /// <summary>
    /// These fields are not DataMembers, so a model rebuilt from its data contract holds only Name
    /// and Parameters.
    /// </summary>
    object _instance;
    MethodInfo _method;

    public ConnectorFunctionModel(MethodInfo methodInfo)
    {
      if (methodInfo == null)
      {
        throw new ArgumentNullException("methodInfo");
      }

      try
      {
        _method = methodInfo;
        Name = _method.Name;
        Parameters = GetParameters();
      }
      catch (Exception ex)
      {
        // Name is assigned before GetParameters runs, so the message names the method whose
        // parameter list was rejected.
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_INVALID, Name, ex.Message));
      }     
    }

    public ConnectorFunctionModel(object instance, string name)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }
      try
      {
        if (instance == null)
        {
          throw new ArgumentNullException("instance");
        }

        Name = name;
        _instance = instance;
        // The method is looked up by name alone on the instance's runtime type. An overloaded name
        // makes Type.GetMethod(string) throw AmbiguousMatchException, which is reported here as an
        // invalid function.
        _method = GetMethod();
        Parameters = GetParameters();
      }
      catch (Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_INVALID, Name, ex.Message));
      }      
    }

    [DataMember] public string Name { get; set; }
    [DataMember] public List<ConnectorFunctionParameter> Parameters { get; private set; }

    public object Invoke(object[] parameters)
    {
      int requiredParameterCount = Parameters.Count;
      int actualParameterCount = parameters == null ? 0 : parameters.Length;
      try
      {
        // Missing trailing arguments are filled only from optional parameters. For example, with 3
        // declared parameters and 1 argument, the array grows to 3 and slots 1 and 2 take their
        // OptionalValue. If either of those parameters is required, the check fails with the
        // counts 3 and 1.
        if (actualParameterCount < requiredParameterCount)
        {
          Array.Resize(ref parameters, requiredParameterCount);

          for (int ptr = actualParameterCount; ptr < requiredParameterCount; ptr++)
          {
            ExceptionExtensions.Check<ConnectorFunctionException>(Parameters[ptr].IsOptional, ConnectorsRsrc.CONNECTOR_FUN_INVOKE_PARAMETER_MISMATCH, requiredParameterCount, actualParameterCount);
            parameters[ptr] = Parameters[ptr].OptionalValue;
          }
        }
        // GetMethod returns the stored MethodInfo when one exists. It looks the method up on the
        // instance only when none is stored.
        return GetMethod().Invoke(_instance, parameters);
      }
      catch (TargetInvocationException tex)
      {
        // The reflection wrapper is dropped so that callers see the exception the connector method
        // itself threw.
        throw tex.InnerException;
      }
      catch (TargetParameterCountException)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_INVOKE_PARAMETER_MISMATCH, requiredParameterCount, actualParameterCount));
      }
      catch(Exception ex)
      {
        throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_INVOKE_ERROR, Name, ex.Message));
      }
    }

    private MethodInfo GetMethod()
    {
      if (_method == null)
      {
        // Type.GetMethod(string) searches only public methods. If no public method has this name,
        // the check reports an invalid function name.
        _method = _instance.GetType().GetMethod(Name);
        ExceptionExtensions.Check<ConnectorFunctionException>(_method != null, ConnectorsRsrc.CONNECTOR_FUN_INVALID_NAME);
      }
      return _method;
    }

    private List<ConnectorFunctionParameter> GetParameters()
    {
      // Each reflected parameter becomes a ConnectorFunctionParameter, whose constructor rejects
      // unsupported types. One bad parameter therefore fails the whole model.
      return _method.GetParameters().Select(p => new ConnectorFunctionParameter(p.Name, p.ParameterType, p.IsOptional, p.DefaultValue)).ToList();
    }
  }
}
