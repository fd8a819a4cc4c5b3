/*
 * COM-visible dual interface that exposes lookups, web service fetches and Base64 conversions to
 * COM clients. The fixed Guid and the member order form the COM contract, so changing either
 * breaks clients already bound to it. Ref parameters are marshalled by reference.
 */
namespace Pelrobex.Data.Transform;

using System.Runtime.InteropServices;

[ComVisible(true)]
[Guid("D7A4EABA-6B92-49af-AD10-FEC1CAFF21FE")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IFunctionInterop
{
    void Initialise();

    string[] Lookup(string lookupId, ref string[] returnField, ref string[] whereVals, string whereClauseOverride,
        bool mustReturnValue, ref string[] connectionContext);

    string WebserviceGetText(ref string url, ref string webserviceId, ref string contentType, ref string acceptType);

    byte[] WebserviceGetBinary(ref string url, ref string webserviceId);

    string Base64EncodeText(ref string s);

    string Base64EncodeBinary(ref byte[] b);

    string Base64EncodeFile(ref string file, ref bool throwOnError);

    string Base64DecodeText(ref string s);

    void Close();
}
