/*
 * COM-visible dual interface for driving an IO controller. CreateIOController takes the job,
 * instance and transform definition, while the other members read data until EOF, write data, and
 * handle options, fields and transactions. The Guid and member order are fixed for COM clients.
 */
namespace Pelrobex.Data.Transform;

using System.Runtime.InteropServices;

[ComVisible(true)]
[Guid("619D203C-6260-4817-8029-912C74A14F70")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IIOControllerInterop
{
    void CreateIOController(string jobId, int instance, string transformDefinition,
        bool testMode, string uniqueClientId);

    void Close();
    string CharacterEncoding();
    bool EOF();
    byte[] FetchNextBinaryData();
    string FetchNextTextData();

    string GetOption(string name);

    void SetOption(string name, string value);

    void WriteDataSetBinary(ref byte[] data);
    void WriteDataSetText(string data);
    string[] GetControllerFields();

    string GetControllerField(string name);

    void Commit();

    void BeginTransaction();
}
