/*
 * Lets COM clients encrypt and decrypt strings by handing each call straight to the Encryption
 * helper, with no state kept between calls.
 */
using System.Runtime.InteropServices;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("C7A60E0A-3730-456C-980A-222263035A8C")]
    [ProgId("PelrobexData.EncDencUtils")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class EncDencUtilsInterop : IEncDencUtils
    {
        public string Encrypt(string s)
        {
            return Encryption.EncryptString(s);
        }

        public string Decrypt(string s)
        {
            return Encryption.DecryptString(s, string.Empty);
        }
    }
}
