using System;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using Pelrobex.Utils.OM;

namespace Pelrobex.DataService
{
  /// <summary>
  /// Opens a hibernate session for each WCF request and binds it to the WCF context.
  /// </summary>
  public class WCFMessageInspector : IDispatchMessageInspector
  {
    /// <summary>
    /// Is invoked when a message is dispatched to a service operation.
    /// </summary>
    public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
    {
      //Open the session and bind it to the wcf context
      try
      {
        SessionBuilderFactory.CurrentBuilder.OpenSession();
        WcfContextualSessionBuilder.BindSession();

        Console.WriteLine("session opened and transaction started...");
      }
      catch (Exception ex)
      {
        // Only the message travels in the fault. The client sees the text but not the original
        // exception type or stack.
        throw new FaultException(ex.Message);
      }

      // Don't need to return anything here, but could be used to return information that you then receive as a parameter to BeforeSendReply.
      return request.Headers.Action;
    }

    /// <summary>
    /// Is invoked when a message is about to be sent and is guaranteed to be
    /// called, even if an exception occurs during the invoke or serialization
    /// phases.
    /// </summary>
    public void BeforeSendReply(ref Message reply, object correlationState)
    {
      try
      {
        //unbind the session from the wcf context
        WcfContextualSessionBuilder.UnbindSession(ref reply);
      }
      catch (Exception ex)
      {
        // When unbinding fails, the reply body is replaced by a fault carrying the error message,
        // keeping the original version and action.
        reply = Message.CreateMessage(reply.Version, new FaultCode("Error"), ex.Message, reply.Headers.Action);
      }
    }
  }
}
