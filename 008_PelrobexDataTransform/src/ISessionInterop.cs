/*
 * COM-visible dual interface for sending a job instance's error report; its Guid is fixed for COM
 * clients.
 */
namespace Pelrobex.Data.Transform;

using System.Runtime.InteropServices;

[ComVisible(true)]
[Guid("1FCAA1E6-4F2D-46e0-9E9A-98D2C3D5122F")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface ISessionInterop
{
    void SendErrorReport(string jobId, int instanceId, int errorCount);
}
