/*
 * WCF service contract for starting a job's transform, fetching its results in a chosen format,
 * checking liveness and closing the session.
 */
using System.ServiceModel;
using System.Xml;

namespace Pelrobex.DataService.Model
{
    [ServiceContract(Namespace = "http://Pelrobex.ServiceModel.IntMan")]
    public interface IIntManDataService
    {
        [OperationContract]
        bool IsAlive();

        /// <summary>
        /// XmlSerializerFormat makes this operation use XmlSerializer, which carries the
        /// XmlDocument job definition.
        /// </summary>
        [OperationContract]
        [XmlSerializerFormat]
        void InitiateTransform(string jobId, string transformId, XmlDocument jobDefinitionNode);

        [OperationContract]
        DataSetResult GetTransformResults(string jobId, string transformId, DataSetFormat dataSetFormat);

        [OperationContract]
        void CloseSession();
    }
}
