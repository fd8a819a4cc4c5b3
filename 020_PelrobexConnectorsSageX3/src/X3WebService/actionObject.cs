namespace Pelrobex.Connectors.SageX3.X3WebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="actionObject1", WrapperNamespace="http://www.adonix.com/WSS", IsWrapped=true)]
    internal class actionObjectRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public CAdxCallContext callContext;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string publicName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string actionCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string objectXml;
        
        public actionObjectRequest1() {
        }
        
        public actionObjectRequest1(CAdxCallContext callContext, string publicName, string actionCode, string objectXml) {
            this.callContext = callContext;
            this.publicName = publicName;
            this.actionCode = actionCode;
            this.objectXml = objectXml;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="actionObject1Response", WrapperNamespace="http://www.adonix.com/WSS", IsWrapped=true)]
    internal class actionObjectResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public CAdxResultXml actionObjectReturn;
        
        public actionObjectResponse1() {
        }
        
        public actionObjectResponse1(CAdxResultXml actionObjectReturn) {
            this.actionObjectReturn = actionObjectReturn;
        }
    }
}
