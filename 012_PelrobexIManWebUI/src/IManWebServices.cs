/*
 * Declares the WCF service contracts that the web UI exposes as HTTP endpoints, grouped into three
 * namespaces. Every operation except the callback one is a POST that takes a wrapped body and
 * answers in JSON, so client scripts send one object whose members are named after the parameters.
 * The interfaces hold no state and impose no call order; each operation stands alone.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web.Script.Serialization;

using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.IManWebUI.Callback;
using Pelrobex.IManWebUI.DynamicUI;

namespace Pelrobex.IManWebUI {

  /// <summary>
  /// Declared without an access modifier, so this contract is internal to its assembly, unlike the
  /// public contracts below.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/AsynchronousSessionAuditCallback", Name = "IAsynchronousSessionAuditCallback")]
  interface IAsynchronousSessionAuditCallback {
    /// <summary>
    /// With a wrapped body and no parameters, the request carries an empty wrapper object, and a
    /// void operation returns an empty response.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    void DoSomething();
  }

  /// <summary>
  /// Parameter names in these contracts are part of the wire format: wrapped bodies match JSON
  /// members to them by name, so renaming one breaks existing callers.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/CustomReaderSelector", Name = "CustomReaderSelector")]
  public interface ICustomReaderSelector {
    /// <summary>
    /// Process the change in a check box with the specified value
    /// </summary>
    /// <param name="checkChangedItem">Processed check box value</param>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    void ProcessCheckChanged(string checkChangedItem);
  }

  /// <summary>
  /// CheckSyntax takes five strings; a caller must send all of them as members of the wrapped
  /// request object.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/ScriptEvaluatorService", Name = "ScriptEvaluatorService")]
  public interface IScriptEvaluatorService {

    /// <summary>
    /// Checks the syntax.
    /// </summary>
    /// <param name="transformHash">The transform hash.</param>
    /// <param name="recordId">The record id.</param>
    /// <param name="functionCode">The function code.</param>
    /// <returns>System.String.</returns>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    string CheckSyntax(string transformHash, string recordId, string existingField, string renamedField, string functionCode);
  }
}

namespace Pelrobex.IManWebUI.Callback {
  /// <summary>
  /// This is the only contract here that uses GET instead of POST.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/OAuthCallback", Name = "OAuthCallbackService")]
  public interface IOAuthCallback {
    /// <summary>
    /// No UriTemplate is set, so WCF binds the four parameters from query string keys with the same
    /// names. The response format defaults to XML because none is given.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "GET")]
    void AuthCodeGrant(string code, string state, string error, string error_description);
  }
}

namespace Pelrobex.IManWebUI.DynamicUI {

  /// <summary>
  /// NextSequence returns its sequence as a string inside the JSON response wrapper.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/CounterControlService", Name = "CounterControlService")]
  public interface ICounterControlService {
    /// <summary>
    /// Gets the next sequence from the counter with the specified id
    /// </summary>
    /// <param name="counterId">The sequence id</param>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    string NextSequence(string counterId);
  }

  /// <summary>
  /// Both the document id and the context map are sent in the POST body.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/DocumentMatchService", Name = "DocumentMatchService")]
  public interface IDocumentMatchService {
    /// <summary>
    /// With WCF's data contract JSON serializer, the dictionary travels as an array of Key/Value
    /// objects rather than a plain JSON object.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    string MatchDocument(int docId, IDictionary<string, string> context);
  }
  
  /// <summary>
  /// Each of the four operations is a parameterless POST; the three that return a dictionary come
  /// back as Key/Value arrays.
  /// </summary>
  [ServiceContract(Namespace = "http://pelrobex/DynamicUIService", Name = "DynamicUIService")]
  public interface IDynamicUIService {
    /// <summary>
    /// Get lookups
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    IDictionary<string, string> GetLookups();

    /// <summary>
    /// Get fields for lookup id
    /// </summary>
    /// <param name="lookupId">Name of lookup</param>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    string[] GetFields(string lookupId);

    /// <summary>
    /// Get counters
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    IDictionary<string, string> GetCounters();

    /// <summary>
    /// Get instances
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
    IDictionary<string, string> GetInstances();
  }
}
