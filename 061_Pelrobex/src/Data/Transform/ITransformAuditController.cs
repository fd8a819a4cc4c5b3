using System.Collections.Generic;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;

namespace Pelrobex.Data.Transform;

/// <summary>
/// This interface provides all the methods required for handling auditing of transform tasks 
/// can be handled.
/// </summary>
public interface ITransformAuditController
{
    /// <summary>
    /// Read-only to callers; the controller alone decides whether it is in design mode.
    /// </summary>
    bool DesignMode { get; }
    /// <summary>
    /// This method is called every time that a transformation fails. When this method is called 
    /// we need to ensure that the logging for the controller gets updated.
    /// </summary>
    /// <param name="transformId">A string identifier.</param>
    /// <param name="errors">An array of errors created as a result of the failure.</param>
    /// <param name="transaction">The transaction that failed during audit.</param>
    void OnError(string transformId, List<ErrorEntry> errors,Transaction transaction);

    /// <summary>
    /// This method is called when we encounter a point where we have purely a warning condition. Typically for the case when we
    /// want someone to manually address the specific issue to see if we can have a success as a result of this type of issue.
    /// </summary>
    /// <param name="transformId">A string identifier.</param>
    /// <param name="warnings">An array of warnings for they didn't cause the transform failure, however was important enough to bring to the user's attention.</param>
    /// <param name="transaction">The transaction that failed during audit.</param>
    void OnWarning(string transformId, List<ErrorEntry> warnings, Transaction transaction);

    /// <summary>
    /// Method called when we wish to process a record to be transformed. This allows us to get performance
    /// logging or any other auditing that we will need to do.
    /// </summary>
    /// <param name="transformId">A string identifier.</param>
    void OnProcess(string transformId, Transaction transaction);

    /// <summary>
    /// Whenever we insert records as part of an output, we need to make this call to allow
    /// performance auditing.
    /// </summary>
    /// <param name="transformId">A string identifier.</param>
    void OnInsert(string transformId, Transaction transaction);

    /// <summary>
    /// Whenever we update records as part of an output, we need to make this call to allow
    /// performance auditing.
    /// </summary>
    /// <param name="transformId">A string identifier.</param>
    void OnUpdate(string transformId, Transaction transaction);

    /// <summary>
    /// Delete counterpart of OnInsert and OnUpdate, reported per transform and transaction.
    /// </summary>
    void OnDelete(string transformId, Transaction transaction);

    /// <summary>
    /// This method is called after all records are processed to indicate that the transform
    /// audit has been completed.
    /// </summary>
    /// <param name="transformId">A string identifier.</param>
    void OnComplete(string transformId);

    /// <summary>
    /// This method returns the number of event benchmarks for a specified event type, and all possible record ids.
    /// </summary>
    /// <param name="transformId">The unique transform identifier.</param>
    /// <param name="recordId">The unique record identifier.</param>
    /// <param name="eventType">The event type being queried.</param>
    /// <returns></returns>
    int GetEventCount(string transformId, string recordId, AuditEventType eventType);

    /// <summary>
    /// The WriteAuditLog overloads differ only in scope. They take either a list of entries for a
    /// transform, optionally tied to the transaction being audited, or a single entry with or
    /// without a transform and transaction.
    /// </summary>
    void WriteAuditLog(string transformId, List<ErrorEntry> entries);
    void WriteAuditLog(string transformId, List<ErrorEntry> entries, Transaction transactionBeingAudited);
    void WriteAuditLog(ErrorEntry logEntry);
    void WriteAuditLog(string transformId, ErrorEntry logEntry);

    void WriteAuditLog(string transformId, ErrorEntry logEntry, Transaction transactionBeingAudited);
    /// <summary>
    /// Carries the same data as TraceEventArgs: transform id, trace type, level, trace name and
    /// data.
    /// </summary>
    void WriteTrace(string transformId, TraceType traceType, TraceLevel level, string traceName, string data);

    ITracerSlim CreateSlimTrace(string transformId);

}
