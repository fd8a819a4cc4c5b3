/*
 * Disposable job session exposing mode, instance limits, last success date and the job definition.
 */
namespace Pelrobex.Data.Transform;

using System;
using Pelrobex.JobDefinition;

public interface ISession : IDisposable
{
    bool DesignMode { get; }
    long Instance { get; }
    int MaxInstances { get; }
    DateTime LastSuccessRundate { get; }
    JobDefinition JobDefinition { get; }
    void LogJobSuccess();
}
