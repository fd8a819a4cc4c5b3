/*
 * COM-visible dual interface that sets up a controller with job, definitions and data, processes
 * it, and exposes the transformed data and error count before Close. The Guid is fixed for COM
 * clients.
 */
namespace Pelrobex.Data.Transform;

using System.Runtime.InteropServices;

[ComVisible(true)]
[Guid("819885AD-689A-4c49-88F6-01AF513E7444")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface ITransformControllerInterop
{
    void CreateController(string jobId, int instance, string inputDefinition,
        string transformDefinition, string data, bool testMode, string uniqueClientId);

    void Process();

    string TransformedData();

    int ErrorCount();

    void Close();
}
