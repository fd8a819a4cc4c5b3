namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService72 {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5476")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public partial class logoffresult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool successField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
                this.RaisePropertyChanged("success");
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryresult result;
        
        public queryResponse() {
        }
        
        public queryResponse(queryresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryentity", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryentityRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public int id;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
        
        public queryentityRequest() {
        }
        
        public queryentityRequest(SessionHeader SessionHeader, int id, string entityname) {
            this.SessionHeader = SessionHeader;
            this.id = id;
            this.entityname = entityname;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryentityresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryentityResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryentityresult result;
        
        public queryentityResponse() {
        }
        
        public queryentityResponse(queryentityresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryid", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string queryString;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string orderby;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=3)]
        public System.DateTime journaltoken;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=4)]
        public bool showdeletedrecords;
        
        public queryidRequest() {
        }
        
        public queryidRequest(SessionHeader SessionHeader, string queryString, string entityname, string orderby, System.DateTime journaltoken, bool showdeletedrecords) {
            this.SessionHeader = SessionHeader;
            this.queryString = queryString;
            this.entityname = entityname;
            this.orderby = orderby;
            this.journaltoken = journaltoken;
            this.showdeletedrecords = showdeletedrecords;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryidresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryidresult result;
        
        public queryidResponse() {
        }
        
        public queryidResponse(queryidresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryidnodate", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidnodateRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string queryString;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public bool showdeletedrecords;
        
        public queryidnodateRequest() {
        }
        
        public queryidnodateRequest(SessionHeader SessionHeader, string queryString, string entityname, bool showdeletedrecords) {
            this.SessionHeader = SessionHeader;
            this.queryString = queryString;
            this.entityname = entityname;
            this.showdeletedrecords = showdeletedrecords;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryidnodateresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryidnodateResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryidnodateresult result;
        
        public queryidnodateResponse() {
        }
        
        public queryidnodateResponse(queryidnodateresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryrecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryrecordRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string fieldlist;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        public string queryString;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=2)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=3)]
        public string orderby;
        
        public queryrecordRequest() {
        }
        
        public queryrecordRequest(SessionHeader SessionHeader, string fieldlist, string queryString, string entityname, string orderby) {
            this.SessionHeader = SessionHeader;
            this.fieldlist = fieldlist;
            this.queryString = queryString;
            this.entityname = entityname;
            this.orderby = orderby;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryrecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class queryrecordResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public queryrecordresult result;
        
        public queryrecordResponse() {
        }
        
        public queryrecordResponse(queryrecordresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="add", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class addRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public ewarebase[] records;
        
        public addRequest() {
        }
        
        public addRequest(SessionHeader SessionHeader, string entityname, ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class addResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public addresult result;
        
        public addResponse() {
        }
        
        public addResponse(addresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addrecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class addrecordRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public ewarebase[] records;
        
        public addrecordRequest() {
        }
        
        public addrecordRequest(SessionHeader SessionHeader, string entityname, ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addrecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class addrecordResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public addresult result;
        
        public addrecordResponse() {
        }
        
        public addrecordResponse(addresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updaterecord", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class updaterecordRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public ewarebase[] records;
        
        public updaterecordRequest() {
        }
        
        public updaterecordRequest(SessionHeader SessionHeader, string entityname, ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updaterecordresponse", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class updaterecordResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public updateresult result;
        
        public updaterecordResponse() {
        }
        
        public updaterecordResponse(updateresult result) {
            this.result = result;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="update", WrapperNamespace="http://tempuri.org/type", IsWrapped=true)]
    public partial class updateRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/type")]
        public SessionHeader SessionHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=0)]
        public string entityname;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/type", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public ewarebase[] records;
        
        public updateRequest() {
        }
        
        public updateRequest(SessionHeader SessionHeader, string entityname, ewarebase[] records) {
            this.SessionHeader = SessionHeader;
            this.entityname = entityname;
            this.records = records;
        }
    }
}
