/*
 * Binds one transform id to an audit controller, so callers can write traces without passing the
 * id each time. WriteTrace forwards every call to the controller with that stored id.
 */
using Pelrobex.Log;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    public class TracerSlim : ITracerSlim
    {
        private readonly ITransformAuditController _transformAuditController;
        private readonly string _transformId;

        public TracerSlim(ITransformAuditController transformAuditController, string transformId)
        {
            // A null or empty id is rejected here, before any trace is written.
            ExceptionExtensions.CheckArgumentNotEmptyOrNull(transformId, "transformId");
            this._transformAuditController = transformAuditController;
            this._transformId = transformId;
        }
        public void WriteTrace(TraceType traceType, TraceLevel level, string traceName, string data)
        {
            this._transformAuditController.WriteTrace(this._transformId, traceType, level, traceName, data);
        }
    }
}
