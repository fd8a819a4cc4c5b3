/*
 * Declares the WCF service contract for a liveness check, session start and end, and starting a
 * transform and fetching its results.
 */
namespace Pelrobex.DataService
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Data service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://Pelrobex.ServiceModel.IntMan")]
    public interface IIntManDataService
    {
        [OperationContract]
        Boolean IsAlive();

        [OperationContract]
        [XmlSerializerFormat]
        void InitiateSession();

        /// <summary>
        /// XmlSerializerFormat makes this operation use XmlSerializer rather than the default
        /// DataContractSerializer for its messages.
        /// </summary>
        [OperationContract]
        [XmlSerializerFormat]
        void InitiateTransform(String jobId, String transformId, System.Xml.XmlDocument jobDefinitionNode);

        [OperationContract]
        DataSetResult GetTransformResults(String jobId, String transformId);

        [OperationContract]
        void CloseSession();
    }
}
