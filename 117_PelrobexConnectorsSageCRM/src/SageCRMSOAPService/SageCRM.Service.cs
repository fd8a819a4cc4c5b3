namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
   internal partial class WebServiceSoapPortClient : System.ServiceModel.ClientBase<Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort>, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort {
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
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.logon(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonRequest request) {
            return base.Channel.logon(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonresult logon(string username, string password) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonRequest();
            inValue.username = username;
            inValue.password = password;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logonResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).logon(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.logoff(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffRequest request) {
            return base.Channel.logoff(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffresult logoff(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string sessionId) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.sessionId = sessionId;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.logoffResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).logoff(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.next(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextRequest request) {
            return base.Channel.next(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryresult next(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextRequest();
            inValue.SessionHeader = SessionHeader;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).next(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.nextqueryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordRequest request) {
            return base.Channel.nextqueryrecord(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordresult nextqueryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.nextqueryrecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).nextqueryrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.query(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryRequest request) {
            return base.Channel.query(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryresult query(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string queryString, string entityname) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).query(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.queryentity(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityRequest request) {
            return base.Channel.queryentity(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityresult queryentity(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, int id, string entityname) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.id = id;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryentityResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).queryentity(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.queryid(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidRequest request) {
            return base.Channel.queryid(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidresult queryid(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string queryString, string entityname, string orderby, System.DateTime journaltoken, bool showdeletedrecords) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            inValue.journaltoken = journaltoken;
            inValue.showdeletedrecords = showdeletedrecords;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).queryid(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.queryidnodate(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateRequest request) {
            return base.Channel.queryidnodate(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateresult queryidnodate(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string queryString, string entityname, bool showdeletedrecords) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.showdeletedrecords = showdeletedrecords;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryidnodateResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).queryidnodate(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.queryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordRequest request) {
            return base.Channel.queryrecord(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordresult queryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string fieldlist, string queryString, string entityname, string orderby) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.fieldlist = fieldlist;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.queryrecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).queryrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.add(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addRequest request) {
            return base.Channel.add(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresult add(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).add(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.addrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordRequest request) {
            return base.Channel.addrecord(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresult addrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addrecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).addrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.updaterecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordRequest request) {
            return base.Channel.updaterecord(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateresult updaterecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updaterecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).updaterecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.update(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateRequest request) {
            return base.Channel.update(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateresult update(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).update(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.delete(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteRequest request) {
            return base.Channel.delete(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteresult delete(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).delete(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.addresource(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceRequest request) {
            return base.Channel.addresource(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceresult addresource(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).addresource(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.altercolumnwidth(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthRequest request) {
            return base.Channel.altercolumnwidth(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.columnwidthresult altercolumnwidth(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, string columnname, string width) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.columnname = columnname;
            inValue.width = width;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.altercolumnwidthResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).altercolumnwidth(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.getmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataRequest request) {
            return base.Channel.getmetadata(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataresult getmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).getmetadata(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.getallmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataRequest request) {
            return base.Channel.getallmetadata(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataresult getallmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).getallmetadata(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesResponse Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.getdropdownvalues(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesRequest request) {
            return base.Channel.getdropdownvalues(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.dropdownvalues[] getdropdownvalues(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getdropdownvaluesResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).getdropdownvalues(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringResponse1 Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort.getversionstring(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringRequest request) {
            return base.Channel.getversionstring(request);
        }
        
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringresponse getversionstring(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, object getversionstring1) {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.getversionstring = getversionstring1;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringResponse1 retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService.WebServiceSoapPort)(this)).getversionstring(inValue);
            return retVal.getversionstringresponse;
        }
    }
}

namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {

    [System.ServiceModel.MessageContractAttribute(WrapperName="addrecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class addrecordRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records;
        
        public addrecordRequest() {
        }
        
        public addrecordRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addrecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class addrecordResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresult result;
        
        public addrecordResponse() {
        }
        
        public addrecordResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="updaterecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class updaterecordRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records;
        
        public updaterecordRequest() {
        }
        
        public updaterecordRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updaterecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class updaterecordResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateresult result;
        
        public updaterecordResponse() {
        }
        
        public updaterecordResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="update", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class updateRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records;
        
        public updateRequest() {
        }
        
        public updateRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class updateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateresult result;
        
        public updateResponse() {
        }
        
        public updateResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.updateresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="delete", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class deleteRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records;
        
        public deleteRequest() {
        }
        
        public deleteRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class deleteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteresult result;
        
        public deleteResponse() {
        }
        
        public deleteResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.deleteresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresource", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class addresourceRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records;
        
        public addresourceRequest() {
        }
        
        public addresourceRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresourceresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class addresourceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceresult result;
        
        public addresourceResponse() {
        }
        
        public addresourceResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.addresourceresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="columnwidth", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class altercolumnwidthRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string columnname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string width;
        
        public altercolumnwidthRequest() {
        }
        
        public altercolumnwidthRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname, string columnname, string width) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.columnname = columnname;
            this.width = width;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="columnwidthresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class altercolumnwidthResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.columnwidthresult result;
        
        public altercolumnwidthResponse() {
        }
        
        public altercolumnwidthResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.columnwidthresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getmetadata", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class getmetadataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        public getmetadataRequest() {
        }
        
        public getmetadataRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getmetadataresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class getmetadataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataresult result;
        
        public getmetadataResponse() {
        }
        
        public getmetadataResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getmetadataresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getallmetadata", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class getallmetadataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        public getallmetadataRequest() {
        }
        
        public getallmetadataRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader) {
            this.SessionHeader = SessionHeader;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getallmetadataresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class getallmetadataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataresult result;
        
        public getallmetadataResponse() {
        }
        
        public getallmetadataResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getallmetadataresult result) {
            this.result = result;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getdropdownvalues", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class getdropdownvaluesRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        public getdropdownvaluesRequest() {
        }
        
        public getdropdownvaluesRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, string entityname) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getdropdownvaluesresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    internal partial class getdropdownvaluesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("records", IsNullable=false)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.dropdownvalues[] result;
        
        public getdropdownvaluesResponse() {
        }
        
        public getdropdownvaluesResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.dropdownvalues[] result) {
            this.result = result;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/type")]
    public partial class getversionstringresponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringresult resultField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringresult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
                this.RaisePropertyChanged("result");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class getversionstringRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public object getversionstring;
        
        public getversionstringRequest() {
        }
        
        public getversionstringRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.SessionHeader SessionHeader, object getversionstring) {
            this.SessionHeader = SessionHeader;
            this.getversionstring = getversionstring;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    internal partial class getversionstringResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringresponse getversionstringresponse;
        
        public getversionstringResponse1() {
        }
        
        public getversionstringResponse1(Pelrobex.Connectors.SageCRM.SageCRMSOAPService.getversionstringresponse getversionstringresponse) {
            this.getversionstringresponse = getversionstringresponse;
        }
    }
}
