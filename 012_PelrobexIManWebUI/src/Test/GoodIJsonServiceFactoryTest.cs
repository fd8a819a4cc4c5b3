/*
 * Declares two WCF contracts, one internal and one public. Each has a single void POST operation
 * that takes no parameters. They differ only in visibility, contract name and namespace.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Pelrobex.IManWebUI.Test;

[ServiceContract(Name = "DocumentAttachmentService", Namespace = "http://pelrobex/DocumentAttachmentService")]
internal interface GoodIJsonServiceFactoryTest
{
   [OperationContract]
   [WebInvoke(Method = "POST",
       BodyStyle = WebMessageBodyStyle.Wrapped,
       ResponseFormat = WebMessageFormat.Json)]
   void ThrowAnError();
}


[ServiceContract(Name = "JsonServiceFactoryTest", Namespace = "http://pelrobex/JsonServiceFactoryTest")]
public interface IJsonServiceFactoryTest
{
    [OperationContract]
    [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
    void ThrowAnError();
}
