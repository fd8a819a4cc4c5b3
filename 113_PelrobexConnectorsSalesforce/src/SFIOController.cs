/*
 * Reads Salesforce query results one page at a time for the transform engine. _nextRecordsURL acts
 * as the cursor and starts at INIT, so the first FetchNextTextData runs the query built from the
 * transform definition. Each later call fetches the URL that the previous page returned. After
 * every page the response JSON is checked, and the cursor becomes DONE once done is true, which is
 * what EOF reports.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using System;
using System.Collections.Generic;
using System.Web;

namespace Pelrobex.Connectors.Salesforce
{
    public class SFIOController : IOControllerAdapter
    {
        const string INITIAL_NEXT_RECORDS_VALUE = "INIT";
        const string DONE_NEXT_RECORDS_VALUE = "DONE";
        ForceClient _client;
        TransformDefinition _transformDefinition;
        bool _designMode;
        /// <summary>
        /// Holds INIT, DONE or the relative URL of the next page; after construction only
        /// FetchNextTextData changes it.
        /// </summary>
        string _nextRecordsURL;

        public SFIOController(TransformDefinition tfmDef, PropertyHelper properties, SystemConnectorDTO system, bool designMode) : base(tfmDef, properties, null)
        {
            _client = new ForceClient(system);
            _transformDefinition = tfmDef;
            _designMode = designMode;
            _nextRecordsURL = INITIAL_NEXT_RECORDS_VALUE;
            // Trace state is static, so this sets up tracing for every controller in the process.
            Trace.Initialise(system);
        }

        public override List<string> ControllerFields => new List<string>();

        public override bool EOF => _nextRecordsURL == DONE_NEXT_RECORDS_VALUE;

        public override bool SupportsMonitor => false;

        public override bool Monitor { get; set; }

        public override void BeginTransaction()
        {
           
        }

        public override void Commit()
        {
            
        }

        public override byte[] FetchNextBinaryData() => throw new NotImplementedException();

        public override string FetchNextTextData()
        {
            var result = string.Empty;

            if(_nextRecordsURL == INITIAL_NEXT_RECORDS_VALUE)
            {
                result = _client.GetObject(_transformDefinition, _designMode);
            } else
            {
                result = _client.GetNextPage(_nextRecordsURL);
            }

            // Updated before returning so EOF already reflects this page: a page with done true
            // sets DONE and the caller stops, and otherwise its nextRecordsUrl drives the next
            // call.
            _nextRecordsURL = GetNextRecordsURL(result);
            Trace.Write(result);
            return result;
        }

        public override string GetField(string field) => throw new NotImplementedException();

        public override bool IsValidController() => true;

        public override void ResetController(Transaction transaction)
        {
            
        }

        public override void SetOption(string option, object value)
        {
            
        }

        public override string WriteDataSet(string text, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction) => throw new NotImplementedException();

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        private string GetNextRecordsURL(string response)
        {
            // Sample output for User object: "/services/data/v36.0/query/01g36000004GlrzAAC-2000"
            // if no more elements; return string.empty
            JObject obj = JObject.Parse(response);
            JToken token = obj.SelectToken("done");
            if(token != null)
            {
                bool result;
                // A JSON true prints as "True", which bool.TryParse accepts regardless of case; a
                // value that does not parse leaves result false, and the method falls through to
                // nextRecordsUrl.
                bool.TryParse(token.ToString(), out result);
                if(result) return DONE_NEXT_RECORDS_VALUE;
            }

            token = obj.SelectToken("nextRecordsUrl");
            if (token != null) return token.ToString();
            else return string.Empty;
        }
    }
}
