namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresource", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class addresourceRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SageCRMSOAPService72.SessionHeader SessionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public SageCRMSOAPService72.ewarebase[] records;
        
        public addresourceRequest()
        {
        }
        
        public addresourceRequest(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
}
