namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class updateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateresult result;
        
        public updateResponse() {
        }
        
        public updateResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="delete", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class deleteRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records;
        
        public deleteRequest() {
        }
        
        public deleteRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class deleteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteresult result;
        
        public deleteResponse() {
        }
        
        public deleteResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresource", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class addresourceRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records;
        
        public addresourceRequest() {
        }
        
        public addresourceRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresourceresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class addresourceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceresult result;
        
        public addresourceResponse() {
        }
        
        public addresourceResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="columnwidth", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class altercolumnwidthRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string columnname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string width;
        
        public altercolumnwidthRequest() {
        }
        
        public altercolumnwidthRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, string columnname, string width) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.columnname = columnname;
            this.width = width;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="columnwidthresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class altercolumnwidthResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.columnwidthresult result;
        
        public altercolumnwidthResponse() {
        }
        
        public altercolumnwidthResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.columnwidthresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getmetadata", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class getmetadataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        public getmetadataRequest() {
        }
        
        public getmetadataRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getmetadataresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class getmetadataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataresult result;
        
        public getmetadataResponse() {
        }
        
        public getmetadataResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getallmetadata", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class getallmetadataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        public getallmetadataRequest() {
        }
        
        public getallmetadataRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader) {
            this.SessionHeader = SessionHeader;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getallmetadataresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class getallmetadataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataresult result;
        
        public getallmetadataResponse() {
        }
        
        public getallmetadataResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getdropdownvalues", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class getdropdownvaluesRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        public getdropdownvaluesRequest() {
        }
        
        public getdropdownvaluesRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getdropdownvaluesresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public class getdropdownvaluesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("records", IsNullable=false)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.dropdownvalues[] result;
        
        public getdropdownvaluesResponse() {
        }
        
        public getdropdownvaluesResponse(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.dropdownvalues[] result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/type")]
    public class getversionstringresponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private getversionstringresult resultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public getversionstringresult result {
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getversionstringRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public object getversionstring;
        
        public getversionstringRequest() {
        }
        
        public getversionstringRequest(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, object getversionstring) {
            this.SessionHeader = SessionHeader;
            this.getversionstring = getversionstring;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getversionstringResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringresponse getversionstringresponse;
        
        public getversionstringResponse1() {
        }
        
        public getversionstringResponse1(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringresponse getversionstringresponse) {
            this.getversionstringresponse = getversionstringresponse;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WebServiceSoapPortClient : System.ServiceModel.ClientBase<WebServiceSoapPort>, WebServiceSoapPort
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

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logonResponse WebServiceSoapPort.logon(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logonRequest request)
        {
            return base.Channel.logon(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logonresult logon(string username, string password)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logonRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logonRequest();
            inValue.username = username;
            inValue.password = password;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logonResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).logon(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logoffResponse WebServiceSoapPort.logoff(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logoffRequest request)
        {
            return base.Channel.logoff(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logoffresult logoff(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string sessionId)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logoffRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logoffRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.sessionId = sessionId;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.logoffResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).logoff(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextResponse WebServiceSoapPort.next(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextRequest request)
        {
            return base.Channel.next(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryresult next(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextRequest();
            inValue.SessionHeader = SessionHeader;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).next(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextqueryrecordResponse WebServiceSoapPort.nextqueryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextqueryrecordRequest request)
        {
            return base.Channel.nextqueryrecord(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordresult nextqueryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextqueryrecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextqueryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.nextqueryrecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).nextqueryrecord(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryResponse WebServiceSoapPort.query(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryRequest request)
        {
            return base.Channel.query(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryresult query(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string queryString, string entityname)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).query(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryentityResponse WebServiceSoapPort.queryentity(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryentityRequest request)
        {
            return base.Channel.queryentity(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryentityresult queryentity(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, int id, string entityname)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryentityRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryentityRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.id = id;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryentityResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).queryentity(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidResponse WebServiceSoapPort.queryid(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidRequest request)
        {
            return base.Channel.queryid(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidresult queryid(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string queryString, string entityname, string orderby, System.DateTime journaltoken, bool showdeletedrecords)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            inValue.journaltoken = journaltoken;
            inValue.showdeletedrecords = showdeletedrecords;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).queryid(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidnodateResponse WebServiceSoapPort.queryidnodate(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidnodateRequest request)
        {
            return base.Channel.queryidnodate(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidnodateresult queryidnodate(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string queryString, string entityname, bool showdeletedrecords)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidnodateRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidnodateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.showdeletedrecords = showdeletedrecords;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryidnodateResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).queryidnodate(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordResponse WebServiceSoapPort.queryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordRequest request)
        {
            return base.Channel.queryrecord(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordresult queryrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string fieldlist, string queryString, string entityname, string orderby)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.fieldlist = fieldlist;
            inValue.queryString = queryString;
            inValue.entityname = entityname;
            inValue.orderby = orderby;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.queryrecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).queryrecord(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addResponse WebServiceSoapPort.add(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addRequest request)
        {
            return base.Channel.add(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresult add(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).add(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addrecordResponse WebServiceSoapPort.addrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addrecordRequest request)
        {
            return base.Channel.addrecord(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresult addrecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addrecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addrecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addrecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).addrecord(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updaterecordResponse WebServiceSoapPort.updaterecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updaterecordRequest request)
        {
            return base.Channel.updaterecord(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateresult updaterecord(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updaterecordRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updaterecordRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updaterecordResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).updaterecord(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateResponse WebServiceSoapPort.update(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateRequest request)
        {
            return base.Channel.update(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateresult update(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.updateResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).update(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteResponse WebServiceSoapPort.delete(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteRequest request)
        {
            return base.Channel.delete(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteresult delete(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.deleteResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).delete(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceResponse WebServiceSoapPort.addresource(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceRequest request)
        {
            return base.Channel.addresource(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceresult addresource(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.ewarebase[] records)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.records = records;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.addresourceResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).addresource(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.altercolumnwidthResponse WebServiceSoapPort.altercolumnwidth(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.altercolumnwidthRequest request)
        {
            return base.Channel.altercolumnwidth(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.columnwidthresult altercolumnwidth(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname, string columnname, string width)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.altercolumnwidthRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.altercolumnwidthRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            inValue.columnname = columnname;
            inValue.width = width;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.altercolumnwidthResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).altercolumnwidth(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataResponse WebServiceSoapPort.getmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataRequest request)
        {
            return base.Channel.getmetadata(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataresult getmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getmetadataResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).getmetadata(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataResponse WebServiceSoapPort.getallmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataRequest request)
        {
            return base.Channel.getallmetadata(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataresult getallmetadata(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataRequest();
            inValue.SessionHeader = SessionHeader;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getallmetadataResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).getallmetadata(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getdropdownvaluesResponse WebServiceSoapPort.getdropdownvalues(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getdropdownvaluesRequest request)
        {
            return base.Channel.getdropdownvalues(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.dropdownvalues[] getdropdownvalues(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, string entityname)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getdropdownvaluesRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getdropdownvaluesRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.entityname = entityname;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getdropdownvaluesResponse retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).getdropdownvalues(inValue);
            return retVal.result;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringResponse1 WebServiceSoapPort.getversionstring(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringRequest request)
        {
            return base.Channel.getversionstring(request);
        }

        public Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringresponse getversionstring(Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.SessionHeader SessionHeader, object getversionstring1)
        {
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringRequest inValue = new Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringRequest();
            inValue.SessionHeader = SessionHeader;
            inValue.getversionstring = getversionstring1;
            Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.getversionstringResponse1 retVal = ((Pelrobex.Connectors.SageCRM.SageCRMSOAPService72.WebServiceSoapPort)(this)).getversionstring(inValue);
            return retVal.getversionstringresponse;
        }
    }
}
