/*
 * Delegate for building a transform coordinator. The listener context is optional and defaults to
 * null when omitted.
 */
namespace Pelrobex.Data.Transform.IOC;

using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.JobDefinition.Data;

public delegate ITransformCoordinator LoadTransformCoordinator(string jobId, bool designMode, ITraceWriter traceWriter, IHttpListenerContext<string> listenerContext = null);
