namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WebServiceSoapPortClient : System.ServiceModel.ClientBase<SageCRMSOAPService72.WebServiceSoapPort>, SageCRMSOAPService72.WebServiceSoapPort
    {
        
        public WebServiceSoapPortClient()
        {
        }
        
        public WebServiceSoapPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public WebServiceSoapPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public WebServiceSoapPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public WebServiceSoapPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.logonResponse SageCRMSOAPService72.WebServiceSoapPort.logon(SageCRMSOAPService72.logonRequest request)
        {
            return base.Channel.logon(request);
        }
        
        public SageCRMSOAPService72.logonresult logon(string username, string password)
        {
            SageCRMSOAPService72.logonRequest inValue = new SageCRMSOAPService72.logonRequest();
            inValue.username = username;
            inValue.password = password;
            SageCRMSOAPService72.logonResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).logon(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.logoffResponse SageCRMSOAPService72.WebServiceSoapPort.logoff(SageCRMSOAPService72.logoffRequest request)
        {
            return base.Channel.logoff(request);
        }
        
        public SageCRMSOAPService72.logoffresult logoff(SageCRMSOAPService72.SessionHeader SessionHeader, string sessionId)
        {
            SageCRMSOAPService72.logoffRequest inValue = new SageCRMSOAPService72.logoffRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.sessionId = sessionId;
            SageCRMSOAPService72.logoffResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).logoff(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.nextResponse SageCRMSOAPService72.WebServiceSoapPort.next(SageCRMSOAPService72.nextRequest request)
        {
            return base.Channel.next(request);
        }
        
        public SageCRMSOAPService72.queryresult next(SageCRMSOAPService72.SessionHeader SessionHeader)
        {
            SageCRMSOAPService72.nextRequest inValue = new SageCRMSOAPService72.nextRequest();
            inValue.SessionHeader = SessionHeader;
            SageCRMSOAPService72.nextResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).next(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.nextqueryrecordResponse SageCRMSOAPService72.WebServiceSoapPort.nextqueryrecord(SageCRMSOAPService72.nextqueryrecordRequest request)
        {
            return base.Channel.nextqueryrecord(request);
        }
        
        public SageCRMSOAPService72.queryrecordresult nextqueryrecord(SageCRMSOAPService72.SessionHeader SessionHeader)
        {
            SageCRMSOAPService72.nextqueryrecordRequest inValue = new SageCRMSOAPService72.nextqueryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            SageCRMSOAPService72.nextqueryrecordResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).nextqueryrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.queryResponse SageCRMSOAPService72.WebServiceSoapPort.query(SageCRMSOAPService72.queryRequest request)
        {
            return base.Channel.query(request);
        }
        
        public SageCRMSOAPService72.queryresult query(SageCRMSOAPService72.SessionHeader SessionHeader, string queryString, string entityname)
        {
            SageCRMSOAPService72.queryRequest inValue = new SageCRMSOAPService72.queryRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            SageCRMSOAPService72.queryResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).query(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.queryentityResponse SageCRMSOAPService72.WebServiceSoapPort.queryentity(SageCRMSOAPService72.queryentityRequest request)
        {
            return base.Channel.queryentity(request);
        }
        
        public SageCRMSOAPService72.queryentityresult queryentity(SageCRMSOAPService72.SessionHeader SessionHeader, int id, string entityname)
        {
            SageCRMSOAPService72.queryentityRequest inValue = new SageCRMSOAPService72.queryentityRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.id = id;
            inValue.entityname = entityname;
            SageCRMSOAPService72.queryentityResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).queryentity(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.queryidResponse SageCRMSOAPService72.WebServiceSoapPort.queryid(SageCRMSOAPService72.queryidRequest request)
        {
            return base.Channel.queryid(request);
        }
        
        public SageCRMSOAPService72.queryidresult queryid(SageCRMSOAPService72.SessionHeader SessionHeader, string queryString, string entityname, string orderby, System.DateTime journaltoken, bool showdeletedrecords)
        {
            SageCRMSOAPService72.queryidRequest inValue = new SageCRMSOAPService72.queryidRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            inValue.journaltoken = journaltoken;
            inValue.showdeletedrecords = showdeletedrecords;
            SageCRMSOAPService72.queryidResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).queryid(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.queryidnodateResponse SageCRMSOAPService72.WebServiceSoapPort.queryidnodate(SageCRMSOAPService72.queryidnodateRequest request)
        {
            return base.Channel.queryidnodate(request);
        }
        
        public SageCRMSOAPService72.queryidnodateresult queryidnodate(SageCRMSOAPService72.SessionHeader SessionHeader, string queryString, string entityname, bool showdeletedrecords)
        {
            SageCRMSOAPService72.queryidnodateRequest inValue = new SageCRMSOAPService72.queryidnodateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.showdeletedrecords = showdeletedrecords;
            SageCRMSOAPService72.queryidnodateResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).queryidnodate(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.queryrecordResponse SageCRMSOAPService72.WebServiceSoapPort.queryrecord(SageCRMSOAPService72.queryrecordRequest request)
        {
            return base.Channel.queryrecord(request);
        }
        
        public SageCRMSOAPService72.queryrecordresult queryrecord(SageCRMSOAPService72.SessionHeader SessionHeader, string fieldlist, string queryString, string entityname, string orderby)
        {
            SageCRMSOAPService72.queryrecordRequest inValue = new SageCRMSOAPService72.queryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.fieldlist = fieldlist;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            SageCRMSOAPService72.queryrecordResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).queryrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.addResponse SageCRMSOAPService72.WebServiceSoapPort.add(SageCRMSOAPService72.addRequest request)
        {
            return base.Channel.add(request);
        }
        
        public SageCRMSOAPService72.addresult add(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            SageCRMSOAPService72.addRequest inValue = new SageCRMSOAPService72.addRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService72.addResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).add(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.addrecordResponse SageCRMSOAPService72.WebServiceSoapPort.addrecord(SageCRMSOAPService72.addrecordRequest request)
        {
            return base.Channel.addrecord(request);
        }
        
        public SageCRMSOAPService72.addresult addrecord(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            SageCRMSOAPService72.addrecordRequest inValue = new SageCRMSOAPService72.addrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService72.addrecordResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).addrecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.updaterecordResponse SageCRMSOAPService72.WebServiceSoapPort.updaterecord(SageCRMSOAPService72.updaterecordRequest request)
        {
            return base.Channel.updaterecord(request);
        }
        
        public SageCRMSOAPService72.updateresult updaterecord(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            SageCRMSOAPService72.updaterecordRequest inValue = new SageCRMSOAPService72.updaterecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService72.updaterecordResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).updaterecord(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.updateResponse SageCRMSOAPService72.WebServiceSoapPort.update(SageCRMSOAPService72.updateRequest request)
        {
            return base.Channel.update(request);
        }
        
        public SageCRMSOAPService72.updateresult update(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            SageCRMSOAPService72.updateRequest inValue = new SageCRMSOAPService72.updateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService72.updateResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).update(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.deleteResponse SageCRMSOAPService72.WebServiceSoapPort.delete(SageCRMSOAPService72.deleteRequest request)
        {
            return base.Channel.delete(request);
        }
        
        public SageCRMSOAPService72.deleteresult delete(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            SageCRMSOAPService72.deleteRequest inValue = new SageCRMSOAPService72.deleteRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService72.deleteResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).delete(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.addresourceResponse SageCRMSOAPService72.WebServiceSoapPort.addresource(SageCRMSOAPService72.addresourceRequest request)
        {
            return base.Channel.addresource(request);
        }
        
        public SageCRMSOAPService72.addresourceresult addresource(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, SageCRMSOAPService72.ewarebase[] records)
        {
            SageCRMSOAPService72.addresourceRequest inValue = new SageCRMSOAPService72.addresourceRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            SageCRMSOAPService72.addresourceResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).addresource(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.altercolumnwidthResponse SageCRMSOAPService72.WebServiceSoapPort.altercolumnwidth(SageCRMSOAPService72.altercolumnwidthRequest request)
        {
            return base.Channel.altercolumnwidth(request);
        }
        
        public SageCRMSOAPService72.columnwidthresult altercolumnwidth(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, string columnname, string width)
        {
            SageCRMSOAPService72.altercolumnwidthRequest inValue = new SageCRMSOAPService72.altercolumnwidthRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.columnname = columnname;
            inValue.width = width;
            SageCRMSOAPService72.altercolumnwidthResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).altercolumnwidth(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.getmetadataResponse SageCRMSOAPService72.WebServiceSoapPort.getmetadata(SageCRMSOAPService72.getmetadataRequest request)
        {
            return base.Channel.getmetadata(request);
        }
        
        public SageCRMSOAPService72.getmetadataresult getmetadata(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname)
        {
            SageCRMSOAPService72.getmetadataRequest inValue = new SageCRMSOAPService72.getmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            SageCRMSOAPService72.getmetadataResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).getmetadata(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.getallmetadataResponse SageCRMSOAPService72.WebServiceSoapPort.getallmetadata(SageCRMSOAPService72.getallmetadataRequest request)
        {
            return base.Channel.getallmetadata(request);
        }
        
        public SageCRMSOAPService72.getallmetadataresult getallmetadata(SageCRMSOAPService72.SessionHeader SessionHeader)
        {
            SageCRMSOAPService72.getallmetadataRequest inValue = new SageCRMSOAPService72.getallmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            SageCRMSOAPService72.getallmetadataResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).getallmetadata(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.getdropdownvaluesResponse SageCRMSOAPService72.WebServiceSoapPort.getdropdownvalues(SageCRMSOAPService72.getdropdownvaluesRequest request)
        {
            return base.Channel.getdropdownvalues(request);
        }
        
        public SageCRMSOAPService72.dropdownvalues[] getdropdownvalues(SageCRMSOAPService72.SessionHeader SessionHeader, string entityname)
        {
            SageCRMSOAPService72.getdropdownvaluesRequest inValue = new SageCRMSOAPService72.getdropdownvaluesRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            SageCRMSOAPService72.getdropdownvaluesResponse retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).getdropdownvalues(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SageCRMSOAPService72.getversionstringResponse1 SageCRMSOAPService72.WebServiceSoapPort.getversionstring(SageCRMSOAPService72.getversionstringRequest request)
        {
            return base.Channel.getversionstring(request);
        }
        
        public SageCRMSOAPService72.getversionstringresponse getversionstring(SageCRMSOAPService72.SessionHeader SessionHeader, object getversionstring1)
        {
            SageCRMSOAPService72.getversionstringRequest inValue = new SageCRMSOAPService72.getversionstringRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.getversionstring = getversionstring1;
            SageCRMSOAPService72.getversionstringResponse1 retVal = ((SageCRMSOAPService72.WebServiceSoapPort)(this)).getversionstring(inValue);
            return retVal.getversionstringresponse;
        }
    }
}
