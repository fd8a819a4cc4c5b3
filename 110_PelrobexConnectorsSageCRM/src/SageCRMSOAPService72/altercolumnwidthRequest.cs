namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="columnwidth", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class altercolumnwidthRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SageCRMSOAPService72.SessionHeader SessionHeader;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string columnname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string width;
        
        public altercolumnwidthRequest()
        {
        }
        
        public altercolumnwidthRequest(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, string columnname, string width)
        {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.columnname = columnname;
            this.width = width;
        }
    }
}
