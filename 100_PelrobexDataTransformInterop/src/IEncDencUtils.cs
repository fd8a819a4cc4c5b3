/*
 * COM dual interface through which EncDencUtilsInterop exposes string encryption and decryption.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("03F2F9AE-F8EB-461A-B34B-647A94A3FB7F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEncDencUtils
    {
        string Encrypt(string s);

        string Decrypt(string s);
    }
}
