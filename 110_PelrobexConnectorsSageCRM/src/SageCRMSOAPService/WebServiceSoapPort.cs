namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/type", ConfigurationName="SageCRMSOAPService.WebServiceSoapPort")]
    internal interface WebServiceSoapPort
    {
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.logonResponse logon(SageCRMSOAPService.logonRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.logoffResponse logoff(SageCRMSOAPService.logoffRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.nextResponse next(SageCRMSOAPService.nextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.nextqueryrecordResponse nextqueryrecord(SageCRMSOAPService.nextqueryrecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.queryResponse query(SageCRMSOAPService.queryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.queryentityResponse queryentity(SageCRMSOAPService.queryentityRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.queryidResponse queryid(SageCRMSOAPService.queryidRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.queryidnodateResponse queryidnodate(SageCRMSOAPService.queryidnodateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.queryrecordResponse queryrecord(SageCRMSOAPService.queryrecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.addResponse add(SageCRMSOAPService.addRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.addrecordResponse addrecord(SageCRMSOAPService.addrecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.updaterecordResponse updaterecord(SageCRMSOAPService.updaterecordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.updateResponse update(SageCRMSOAPService.updateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.deleteResponse delete(SageCRMSOAPService.deleteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.addresourceResponse addresource(SageCRMSOAPService.addresourceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.altercolumnwidthResponse altercolumnwidth(SageCRMSOAPService.altercolumnwidthRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.getmetadataResponse getmetadata(SageCRMSOAPService.getmetadataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.getallmetadataResponse getallmetadata(SageCRMSOAPService.getallmetadataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.getdropdownvaluesResponse getdropdownvalues(SageCRMSOAPService.getdropdownvaluesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SageCRMSOAPService.getversionstringResponse1 getversionstring(SageCRMSOAPService.getversionstringRequest request);
    }
}
