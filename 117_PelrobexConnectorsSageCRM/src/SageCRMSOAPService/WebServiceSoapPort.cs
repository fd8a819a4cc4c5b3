namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService
{
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/type", ConfigurationName="SageCRMSOAPService.WebServiceSoapPort")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal interface WebServiceSoapPort
    {
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonResponse logon(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffResponse logoff(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextResponse next(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordResponse nextqueryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryResponse query(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityResponse queryentity(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidResponse queryid(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateResponse queryidnodate(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordResponse queryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addResponse add(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordResponse addrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordResponse updaterecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateResponse update(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteResponse delete(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceResponse addresource(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthResponse altercolumnwidth(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataResponse getmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataResponse getallmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesResponse getdropdownvalues(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringResponse1 getversionstring(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringRequest request);
    }
}
