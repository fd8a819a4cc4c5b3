/*
 * Holds one retrieval's session and transform identifiers, fixed at construction, plus a last-pull
 * time and a progress state that callers can change.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.DataService
{
    internal class DataRetrieveResult
    {
        private readonly string _sessionId;
        private readonly string _tfmId;
        
        public DataRetrieveResult(string sessionId, string transformId )
        {
            _tfmId = transformId;
            _sessionId = sessionId;
            // Each new result reports Error until a caller sets another state, so a result that is
            // never updated does not look successful.
            ResultSetState = DataSetResultProgress.Error;
        }

        public string TransformId { get { return _tfmId;}}
        public string SessionId { get { return _sessionId;} }
        public DateTime LastPullTimeStamp { get; set; }
        public DataSetResultProgress ResultSetState {get; set;}

    }
}
