namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="update", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal class updateRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public SageCRMSOAPService.ewarebase[] records;
        
        public updateRequest() {
        }
        
        public updateRequest(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="delete", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal class deleteRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public SageCRMSOAPService.ewarebase[] records;
        
        public deleteRequest() {
        }
        
        public deleteRequest(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresource", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal class addresourceRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public SageCRMSOAPService.ewarebase[] records;
        
        public addresourceRequest() {
        }
        
        public addresourceRequest(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="columnwidth", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal class altercolumnwidthRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string columnname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string width;
        
        public altercolumnwidthRequest() {
        }
        
        public altercolumnwidthRequest(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, string columnname, string width) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.columnname = columnname;
            this.width = width;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class WebServiceSoapPortClient : System.ServiceModel.ClientBase<SageCRMSOAPService.WebServiceSoapPort>, SageCRMSOAPService.WebServiceSoapPort {
        
        public WebServiceSoapPortClient() {
        }
        
        public WebServiceSoapPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebServiceSoapPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceSoapPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceSoapPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.logonResponse SageCRMSOAPService.WebServiceSoapPort.logon(SageCRMSOAPService.logonRequest request) {
            return base.Channel.logon(request);
        }
        
        public SageCRMSOAPService.logonresult logon(string username, string password) {
            SageCRMSOAPService.logonRequest inValue = new SageCRMSOAPService.logonRequest();
            inValue.username = username;
            inValue.password = password;
            SageCRMSOAPService.logonResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).logon(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.logoffResponse SageCRMSOAPService.WebServiceSoapPort.logoff(SageCRMSOAPService.logoffRequest request) {
            return base.Channel.logoff(request);
        }
        
        public SageCRMSOAPService.logoffresult logoff(SageCRMSOAPService.SessionHeader SessionHeader, string sessionId) {
            SageCRMSOAPService.logoffRequest inValue = new SageCRMSOAPService.logoffRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.sessionId = sessionId;
            SageCRMSOAPService.logoffResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).logoff(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.nextResponse SageCRMSOAPService.WebServiceSoapPort.next(SageCRMSOAPService.nextRequest request) {
            return base.Channel.next(request);
        }
        
        public SageCRMSOAPService.queryresult next(SageCRMSOAPService.SessionHeader SessionHeader) {
            SageCRMSOAPService.nextRequest inValue = new SageCRMSOAPService.nextRequest();
            inValue.SessionHeader = SessionHeader;
            SageCRMSOAPService.nextResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).next(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.nextqueryrecordResponse SageCRMSOAPService.WebServiceSoapPort.nextqueryrecord(SageCRMSOAPService.nextqueryrecordRequest request) {
            return base.Channel.nextqueryrecord(request);
        }
        
        public SageCRMSOAPService.queryrecordresult nextqueryrecord(SageCRMSOAPService.SessionHeader SessionHeader) {
            SageCRMSOAPService.nextqueryrecordRequest inValue = new SageCRMSOAPService.nextqueryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            SageCRMSOAPService.nextqueryrecordResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).nextqueryrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.queryResponse SageCRMSOAPService.WebServiceSoapPort.query(SageCRMSOAPService.queryRequest request) {
            return base.Channel.query(request);
        }
        
        public SageCRMSOAPService.queryresult query(SageCRMSOAPService.SessionHeader SessionHeader, string queryString, string entityname) {
            SageCRMSOAPService.queryRequest inValue = new SageCRMSOAPService.queryRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            SageCRMSOAPService.queryResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).query(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.queryentityResponse SageCRMSOAPService.WebServiceSoapPort.queryentity(SageCRMSOAPService.queryentityRequest request) {
            return base.Channel.queryentity(request);
        }
        
        public SageCRMSOAPService.queryentityresult queryentity(SageCRMSOAPService.SessionHeader SessionHeader, int id, string entityname) {
            SageCRMSOAPService.queryentityRequest inValue = new SageCRMSOAPService.queryentityRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.id = id;
            inValue.entityname = entityname;
            SageCRMSOAPService.queryentityResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).queryentity(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.queryidResponse SageCRMSOAPService.WebServiceSoapPort.queryid(SageCRMSOAPService.queryidRequest request) {
            return base.Channel.queryid(request);
        }
        
        public SageCRMSOAPService.queryidresult queryid(SageCRMSOAPService.SessionHeader SessionHeader, string queryString, string entityname, string orderby, System.DateTime journaltoken, bool showdeletedrecords) {
            SageCRMSOAPService.queryidRequest inValue = new SageCRMSOAPService.queryidRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            inValue.journaltoken = journaltoken;
            inValue.showdeletedrecords = showdeletedrecords;
            SageCRMSOAPService.queryidResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).queryid(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.queryidnodateResponse SageCRMSOAPService.WebServiceSoapPort.queryidnodate(SageCRMSOAPService.queryidnodateRequest request) {
            return base.Channel.queryidnodate(request);
        }
        
        public SageCRMSOAPService.queryidnodateresult queryidnodate(SageCRMSOAPService.SessionHeader SessionHeader, string queryString, string entityname, bool showdeletedrecords) {
            SageCRMSOAPService.queryidnodateRequest inValue = new SageCRMSOAPService.queryidnodateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.showdeletedrecords = showdeletedrecords;
            SageCRMSOAPService.queryidnodateResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).queryidnodate(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.queryrecordResponse SageCRMSOAPService.WebServiceSoapPort.queryrecord(SageCRMSOAPService.queryrecordRequest request) {
            return base.Channel.queryrecord(request);
        }
        
        public SageCRMSOAPService.queryrecordresult queryrecord(SageCRMSOAPService.SessionHeader SessionHeader, string fieldlist, string queryString, string entityname, string orderby) {
            SageCRMSOAPService.queryrecordRequest inValue = new SageCRMSOAPService.queryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.fieldlist = fieldlist;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            SageCRMSOAPService.queryrecordResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).queryrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.addResponse SageCRMSOAPService.WebServiceSoapPort.add(SageCRMSOAPService.addRequest request) {
            return base.Channel.add(request);
        }
        
        public SageCRMSOAPService.addresult add(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            SageCRMSOAPService.addRequest inValue = new SageCRMSOAPService.addRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService.addResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).add(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.addrecordResponse SageCRMSOAPService.WebServiceSoapPort.addrecord(SageCRMSOAPService.addrecordRequest request) {
            return base.Channel.addrecord(request);
        }
        
        public SageCRMSOAPService.addresult addrecord(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            SageCRMSOAPService.addrecordRequest inValue = new SageCRMSOAPService.addrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService.addrecordResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).addrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.updaterecordResponse SageCRMSOAPService.WebServiceSoapPort.updaterecord(SageCRMSOAPService.updaterecordRequest request) {
            return base.Channel.updaterecord(request);
        }
        
        public SageCRMSOAPService.updateresult updaterecord(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            SageCRMSOAPService.updaterecordRequest inValue = new SageCRMSOAPService.updaterecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService.updaterecordResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).updaterecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.updateResponse SageCRMSOAPService.WebServiceSoapPort.update(SageCRMSOAPService.updateRequest request) {
            return base.Channel.update(request);
        }
        
        public SageCRMSOAPService.updateresult update(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            SageCRMSOAPService.updateRequest inValue = new SageCRMSOAPService.updateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService.updateResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).update(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.deleteResponse SageCRMSOAPService.WebServiceSoapPort.delete(SageCRMSOAPService.deleteRequest request) {
            return base.Channel.delete(request);
        }
        
        public SageCRMSOAPService.deleteresult delete(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            SageCRMSOAPService.deleteRequest inValue = new SageCRMSOAPService.deleteRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService.deleteResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).delete(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.addresourceResponse SageCRMSOAPService.WebServiceSoapPort.addresource(SageCRMSOAPService.addresourceRequest request) {
            return base.Channel.addresource(request);
        }
        
        public SageCRMSOAPService.addresourceresult addresource(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, SageCRMSOAPService.ewarebase[] records) {
            SageCRMSOAPService.addresourceRequest inValue = new SageCRMSOAPService.addresourceRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService.addresourceResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).addresource(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.altercolumnwidthResponse SageCRMSOAPService.WebServiceSoapPort.altercolumnwidth(SageCRMSOAPService.altercolumnwidthRequest request) {
            return base.Channel.altercolumnwidth(request);
        }
        
        public SageCRMSOAPService.columnwidthresult altercolumnwidth(SageCRMSOAPService.SessionHeader SessionHeader, string entityname, string columnname, string width) {
            SageCRMSOAPService.altercolumnwidthRequest inValue = new SageCRMSOAPService.altercolumnwidthRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.columnname = columnname;
            inValue.width = width;
            SageCRMSOAPService.altercolumnwidthResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).altercolumnwidth(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.getmetadataResponse SageCRMSOAPService.WebServiceSoapPort.getmetadata(SageCRMSOAPService.getmetadataRequest request) {
            return base.Channel.getmetadata(request);
        }
        
        public SageCRMSOAPService.getmetadataresult getmetadata(SageCRMSOAPService.SessionHeader SessionHeader, string entityname) {
            SageCRMSOAPService.getmetadataRequest inValue = new SageCRMSOAPService.getmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            SageCRMSOAPService.getmetadataResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).getmetadata(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.getallmetadataResponse SageCRMSOAPService.WebServiceSoapPort.getallmetadata(SageCRMSOAPService.getallmetadataRequest request) {
            return base.Channel.getallmetadata(request);
        }
        
        public SageCRMSOAPService.getallmetadataresult getallmetadata(SageCRMSOAPService.SessionHeader SessionHeader) {
            SageCRMSOAPService.getallmetadataRequest inValue = new SageCRMSOAPService.getallmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            SageCRMSOAPService.getallmetadataResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).getallmetadata(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.getdropdownvaluesResponse SageCRMSOAPService.WebServiceSoapPort.getdropdownvalues(SageCRMSOAPService.getdropdownvaluesRequest request) {
            return base.Channel.getdropdownvalues(request);
        }
        
        public SageCRMSOAPService.dropdownvalues[] getdropdownvalues(SageCRMSOAPService.SessionHeader SessionHeader, string entityname) {
            SageCRMSOAPService.getdropdownvaluesRequest inValue = new SageCRMSOAPService.getdropdownvaluesRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            SageCRMSOAPService.getdropdownvaluesResponse retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).getdropdownvalues(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService.getversionstringResponse1 SageCRMSOAPService.WebServiceSoapPort.getversionstring(SageCRMSOAPService.getversionstringRequest request) {
            return base.Channel.getversionstring(request);
        }
        
        public SageCRMSOAPService.getversionstringresponse getversionstring(SageCRMSOAPService.SessionHeader SessionHeader, object getversionstring1) {
            SageCRMSOAPService.getversionstringRequest inValue = new SageCRMSOAPService.getversionstringRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.getversionstring = getversionstring1;
            SageCRMSOAPService.getversionstringResponse1 retVal = ((SageCRMSOAPService.WebServiceSoapPort)(this)).getversionstring(inValue);
            return retVal.getversionstringresponse;
        }
    }
}
